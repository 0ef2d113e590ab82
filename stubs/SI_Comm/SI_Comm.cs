// Stand-in for the SPORTident communication ActiveX control's type library (SI_Comm): the
// enums that the control's methods take. The device control itself does not exist here.
namespace SI_Comm
{
    public enum ms_Type { Preset_38400 }

    public enum Card6Read_Type { SiCard6Read_Chk_0_to_5 }

    public enum CardXCardRead_Type { SiCardXCardRead_Chk_0_to_7 }
}
