namespace Memoma2010_0122
{
    /// <summary>
    /// The PickUp window; its menu item is disabled, so it holds only what Form1 uses.
    /// </summary>
    public class FormPickUp : FormC
    {
        public Form1 window;
    }
}
