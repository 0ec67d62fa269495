namespace USB_Control_Panel.subInterface
{
    /// <summary>
    /// The SetAlcEMC dialog for the AGC: state and level (dB). OK stores them in
    /// Global.newAgcStatusEMC and Global.newValueAGC and answers DialogResult.Yes.
    /// </summary>
    public class SetAgcEMC : SetAlcEMC
    {
        public SetAgcEMC(bool status, string value) : base(status, value, true)
        {
        }
    }
}
