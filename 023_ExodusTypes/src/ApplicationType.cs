namespace Exodus.Types
{
    /// <summary>
    /// The product flavour the program runs as (retail touch, UFED, kiosk...).
    /// </summary>
    public enum ApplicationType
    {
        Advanced,
        Application,
        BuyBack,
        Dongle,
        Express,
        Extraction,
        Forensics,
        Genesis,
        Managed,
        Mobile,
        NewFlow,
        OneShot,
        PCLab,
        Physical,
        RapidProliferation,
        ReadersDevTools,
        Retail,
        Simulator,
        StandAlone,
        Standard,
        Touch,
        TouchPc,
        Transactional,
        Transfer,
        UC3,
        UFED4PC,
        UfedKiosk,
        UfedTouch,
        Ultimo,
        UmeTouch,
        ZalvetorChinex,
        ZalvetorPressure,

        // The callers spell the same three products and the buyback flavour in several ways; each
        // spelling is the one value the settings hold (the config's UmeTouch, UfedTouch, UfedKiosk).
        UME = UmeTouch,
        ExodusUME = UmeTouch,
        UFED = UfedTouch,
        Ufed = UfedTouch,
        UFEDTouch = UfedTouch,
        ExodusUFED = UfedTouch,
        Kiosk = UfedKiosk,
        ExodusKiosk = UfedKiosk,
        Buyback = BuyBack,
    }
}
