using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace AspUpChkNet2.Properties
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
					resourceMan = new ResourceManager("AspUpChkNet2.Properties.Resources", typeof(Resources).Assembly);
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
		internal static string RES_EXPIRED_SUBSCRIPTION_MSG
		{
			get
			{
				return ResourceManager.GetString("RES_EXPIRED_SUBSCRIPTION_MSG", resourceCulture);
			}
		}
		internal static string RES_EXPIRED_SUBSCRIPTION_TITLE
		{
			get
			{
				return ResourceManager.GetString("RES_EXPIRED_SUBSCRIPTION_TITLE", resourceCulture);
			}
		}
	}
}
