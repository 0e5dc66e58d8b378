using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DorveRix.ZaldaTor.resources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class images
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal images()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DorveRix.ZaldaTor.resources.images", typeof(images).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap multipliablePropertyEditControl_minus
        {
            get { return (Bitmap)ResourceManager.GetObject("multipliablePropertyEditControl_minus", resourceCulture); }
        }

        internal static Bitmap multipliablePropertyEditControl_plus
        {
            get { return (Bitmap)ResourceManager.GetObject("multipliablePropertyEditControl_plus", resourceCulture); }
        }

        internal static Bitmap run_empty
        {
            get { return (Bitmap)ResourceManager.GetObject("run_empty", resourceCulture); }
        }

        internal static Bitmap run_error
        {
            get { return (Bitmap)ResourceManager.GetObject("run_error", resourceCulture); }
        }

        internal static Bitmap run_error_18x18
        {
            get { return (Bitmap)ResourceManager.GetObject("run_error_18x18", resourceCulture); }
        }

        internal static Bitmap run_ok
        {
            get { return (Bitmap)ResourceManager.GetObject("run_ok", resourceCulture); }
        }

        internal static Bitmap run_wait
        {
            get { return (Bitmap)ResourceManager.GetObject("run_wait", resourceCulture); }
        }

        internal static Bitmap transaction_notRun
        {
            get { return (Bitmap)ResourceManager.GetObject("transaction_notRun", resourceCulture); }
        }

        internal static Bitmap transaction_run
        {
            get { return (Bitmap)ResourceManager.GetObject("transaction_run", resourceCulture); }
        }
    }
}
