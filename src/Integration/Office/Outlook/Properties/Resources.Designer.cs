namespace Pellavan.Integration.Office.Outlook.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx: the ribbon XML, looked up by ribbon ID, and the
    /// ribbon button images.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Pellavan.Integration.Office.Outlook.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap pellavan
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pellavan"); }
        }

        internal static global::System.Drawing.Bitmap join32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("join32"); }
        }
    }
}
