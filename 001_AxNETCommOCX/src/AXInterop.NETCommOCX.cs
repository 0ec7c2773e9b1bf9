namespace AxNETCommOCX
{
    /// <summary>
    /// Exposes only the __NETComm event interface to COM.
    /// </summary>
    [
        System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)
    ]
    public class AxNETCommEventMulticaster : NETCommOCX.__NETComm
    {
        private AxNETComm parent;

        public AxNETCommEventMulticaster(AxNETComm parent)
        {
            this.parent = parent;
        }

        public virtual void OnComm()
        {
            System.EventArgs e = new System.EventArgs();
            // Handlers receive the wrapper as sender, not this sink.
            parent.RaiseOnOnComm(parent, e);
        }
    }
}
