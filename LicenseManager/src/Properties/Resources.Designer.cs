using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace LicenseManager.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	[CompilerGenerated]
	public class Resources
	{
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;
		internal Resources()
		{
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("LicenseManager.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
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
		public static string RES_ACTIVATE_IMP_RECIP_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_IMP_RECIP_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_ACTIVATE_LIF_ERR02_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_LIF_ERR02_MSG", resourceCulture);
			}
		}
		public static string RES_ACTIVATE_NOT_FOUND_CONTAINER_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_NOT_FOUND_CONTAINER_MSG", resourceCulture);
			}
		}
		public static string RES_ACTIVATE_NOT_FOUND_DONGLE_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_NOT_FOUND_DONGLE_MSG", resourceCulture);
			}
		}
		public static string RES_ACTIVATE_OUT_RECIP_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_OUT_RECIP_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_ACTIVATE_UPDATEAGAIN_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_UPDATEAGAIN_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_ACTIVATE_UPDATE_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_UPDATE_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_ACTIVATE_UPDATE_IMPORT_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_ACTIVATE_UPDATE_IMPORT_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_ASK_ME_URL
		{
			get
			{
				return ResourceManager.GetString("RES_ASK_ME_URL", resourceCulture);
			}
		}
		public static string RES_FORGOT_PWD_URL
		{
			get
			{
				return ResourceManager.GetString("RES_FORGOT_PWD_URL", resourceCulture);
			}
		}
		public static string RES_INTERNET_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_INTERNET_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_LOCK_OR_NOTHING_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOCK_OR_NOTHING_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_LOGIN_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_ERR_TITLE", resourceCulture);
			}
		}
		public static string RES_LOGIN_INF_INVALID_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_INF_INVALID_MSG", resourceCulture);
			}
		}
		public static string RES_LOGIN_LOGINID_EMPTY_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_LOGINID_EMPTY_MSG", resourceCulture);
			}
		}
		public static string RES_LOGIN_PREID_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_PREID_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_LOGIN_PREID_ERR_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_PREID_ERR_TITLE", resourceCulture);
			}
		}
		public static string RES_LOGIN_PWD_EMPTY_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_LOGIN_PWD_EMPTY_MSG", resourceCulture);
			}
		}
		public static string RES_NOT_CONTAINER_IN_TICKET_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_NOT_CONTAINER_IN_TICKET_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_NOT_CORRESPONDENCE_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_NOT_CORRESPONDENCE_ERR_MSG", resourceCulture);
			}
		}
		public static string RES_OUTPUT_ERR_HEAD_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_OUTPUT_ERR_HEAD_MSG", resourceCulture);
			}
		}
		public static string RES_TICKET_NOT_CONTAINER_ERR_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_TICKET_NOT_CONTAINER_ERR_MSG", resourceCulture);
			}
		}
	}
}
