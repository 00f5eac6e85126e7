namespace MenuPanel.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx (the panel backgrounds).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("MenuPanel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap bg
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bg"); }
        }

        internal static global::System.Drawing.Bitmap bg2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bg2"); }
        }

        internal static global::System.Drawing.Bitmap bg3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bg3"); }
        }

        internal static global::System.Drawing.Bitmap bg4
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bg4"); }
        }
    }
}
