using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace WelvaVex.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	[CompilerGenerated]
	internal class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;
		internal Resources()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("WelvaVex.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		internal static string RES_ACTIVATE_ALL_USE_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_ALL_USE_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_COMP_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_COMP_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_ERR_TITLE", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_EXIST_ERR
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_EXIST_ERR", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_IMP_RECIP_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_IMP_RECIP_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_LIF_ERR01_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_LIF_ERR01_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_LIF_ERR02_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_LIF_ERR02_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_NOT_FOUND_CONTAINER_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_NOT_FOUND_CONTAINER_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_NOT_FOUND_DONGLE_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_NOT_FOUND_DONGLE_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_NOT_USE_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_NOT_USE_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_OUT_RECIP_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_OUT_RECIP_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_PRG_MSG1
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_PRG_MSG1", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_PRG_MSG2
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_PRG_MSG2", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_PRG_MSG3
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_PRG_MSG3", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_UPDATE_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_UPDATE_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_UPDATE_IMPORT_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_UPDATE_IMPORT_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_UPDATEAGAIN_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_UPDATEAGAIN_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_ACTIVATE_ZERO_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_ZERO_MSG", resourceCulture);
			}
		}
		internal static string RES_ASK_ME_URL
		{
			get
			{
				return ResourceManager.GetString("RES_ASK_ME_URL", resourceCulture);
			}
		}
		internal static string RES_CHOOSE_CMACT_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_CHOOSE_CMACT_MSG", resourceCulture);
			}
		}
		internal static string RES_CHOOSE_DONGLE_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_CHOOSE_DONGLE_MSG", resourceCulture);
			}
		}
		internal static string RES_DEACTIVATE_NO_USE_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_DEACTIVATE_NO_USE_MSG", resourceCulture);
			}
		}
		internal static string RES_DEACTIVATE_NOT_FOUND_CONTAINER_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_DEACTIVATE_NOT_FOUND_CONTAINER_MSG", resourceCulture);
			}
		}
		internal static string RES_DEACTIVATE_NOT_VALID_DONGLE_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_DEACTIVATE_NOT_VALID_DONGLE_MSG", resourceCulture);
			}
		}
		internal static string RES_ETERNAL_SERVER_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ETERNAL_SERVER_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_ETERNAL_SERVER_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_ETERNAL_SERVER_ERR_TITLE", resourceCulture);
			}
		}
		internal static string RES_FORGOT_PWD_URL
		{
			get
			{
				return ResourceManager.GetString("RES_FORGOT_PWD_URL", resourceCulture);
			}
		}
		internal static string RES_HELLO_LOGIN_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_HELLO_LOGIN_MSG", resourceCulture);
			}
		}
		internal static string RES_INTERNET_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_INTERNET_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_LOCK_OR_NOTHING_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOCK_OR_NOTHING_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_LOGIN_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_ERR_TITLE", resourceCulture);
			}
		}
		internal static string RES_LOGIN_INF_INVALID_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_INF_INVALID_MSG", resourceCulture);
			}
		}
		internal static string RES_LOGIN_LOGINID_EMPTY_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_LOGINID_EMPTY_MSG", resourceCulture);
			}
		}
		internal static string RES_LOGIN_PREID_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_PREID_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_LOGIN_PREID_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_PREID_ERR_TITLE", resourceCulture);
			}
		}
		internal static string RES_LOGIN_PWD_EMPTY_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_PWD_EMPTY_MSG", resourceCulture);
			}
		}
		internal static string RES_NOT_CONTAINER_IN_TICKET_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_NOT_CONTAINER_IN_TICKET_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_NOT_CORRESPONDENCE_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_NOT_CORRESPONDENCE_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_NOT_FOUND_LICENCE_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_NOT_FOUND_LICENCE_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_NOTFOUND_ARGERR_ERR
		{
			get
			{
				return ResourceManager.GetString("RES_NOTFOUND_ARGERR_ERR", resourceCulture);
			}
		}
		internal static string RES_NOTFOUND_ARGERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_NOTFOUND_ARGERR_TITLE", resourceCulture);
			}
		}
		internal static string RES_OUTPUT_ERR_HEAD_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_OUTPUT_ERR_HEAD_MSG", resourceCulture);
			}
		}
		internal static string RES_SERVER_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_SERVER_ERR_MSG", resourceCulture);
			}
		}
		internal static string RES_SERVER_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_SERVER_ERR_TITLE", resourceCulture);
			}
		}
		internal static string RES_SUBSCRIPTION_ERR
		{
			get
			{
				return ResourceManager.GetString("RES_SUBSCRIPTION_ERR", resourceCulture);
			}
		}
		internal static string RES_SUBSCRIPTION_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_SUBSCRIPTION_ERR_TITLE", resourceCulture);
			}
		}
		internal static string RES_TICKET_NOT_CONTAINER_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_TICKET_NOT_CONTAINER_ERR_MSG", resourceCulture);
			}
		}
	}
}
