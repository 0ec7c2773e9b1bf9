/*
 * Hosts the ActiveX control with the given class ID inside a Windows Forms control and re-raises
 * its COM OnComm event as a .NET event. CreateSink connects an AxNETCommEventMulticaster to the
 * control's event interface, the multicaster forwards each OnComm call to RaiseOnOnComm, and
 * DetachSink ends that connection.
 */
namespace AxNETCommOCX
{
    [System.Windows.Forms.AxHost.ClsidAttribute("{53867031-6b4d-4f7d-b089-5dfec731f5fa}")]
    public class AxNETComm : System.Windows.Forms.AxHost
    {
        private AxNETCommEventMulticaster eventMulticaster;

        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        public AxNETComm() :
                base("53867031-6b4d-4f7d-b089-5dfec731f5fa")
        {
        }

        public event System.EventHandler OnComm;

        internal void RaiseOnOnComm(object sender, System.EventArgs e)
        {
            // With no subscribers the event field is null, and invoking it would throw.
            if ((this.OnComm != null))
            {
                this.OnComm(sender, e);
            }
        }

        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxNETCommEventMulticaster(this);
                // The cookie attaches the multicaster to the control's connection point for the
                // __NETComm interface.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.GetOcx(), this.eventMulticaster, typeof(NETCommOCX.__NETComm));
            }
            catch (System.Exception)
            {
            }
        }

        protected override void DetachSink()
        {
            try
            {
                // Releases the connection made in CreateSink.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
    }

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
            // Passing parent as sender means handlers see the hosting control rather than the
            // multicaster.
            parent.RaiseOnOnComm(parent, new System.EventArgs());
        }
    }
}
