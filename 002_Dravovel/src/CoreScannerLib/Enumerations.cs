using System.Linq;

namespace CoreScannerLib
{
    /// <summary>
    /// Success is 0, so a default or unset Status reads as success.
    /// </summary>
    public enum Status
    {
        Success = 0,                                // operation success
        Locked = 10,                                // Locked for firmware download
    }

    /// <summary>
    /// Off is 0, so default(ParamPersistance) means off. Keep the explicit numbers.
    /// </summary>
    public enum ParamPersistance
    {
        ParamPersistanceOn = 1,
        ParamPersistanceOff = 0
    }

    /// <summary>
    /// Off is 0, so default(VideoViewFinder) leaves the viewfinder off.
    /// </summary>
    public enum VideoViewFinder
    {
        On = 1,
        Off = 0
    }

    /// <summary>
    /// Values jump from 3 to 13, so don't assume a contiguous range.
    /// </summary>
    public enum ScannerNotification
    {
        BarcodeMode = 1,         // device in barcode mode
        ImageMode = 2,           // device in image mode
        VideoMode = 3,           // device in video mode
        DeviceEnabled = 13,      // device enabled successfully
        DeviceDisabled = 14      // device disabled successfully
    }

    public enum DeviceNotification
    {
        ScannerAttached = 0,     // device attached
        ScannerDetached = 1      // device detached
    }

    /// <summary>
    /// Each value is a separate bit (1, 2, 4 ... 32), so several types combine into one mask. For
    /// example, Barcode | Pnp = 17.
    /// </summary>
    public enum EventType
    {
        Barcode = 1,            // barcode data is available
        Image = 2,              // image data is available
        Video = 4,              // video data is available
        Rmd = 8,                // remove device
        Pnp = 16,               // device pnp(attach & detach)
        Other = 32              // event(s) notifications from device
    }

    public enum DecodeEventType
    {
        ScannerDecodeGood = 1
    }

    public enum ImageEventType
    {
        ImageComplete = 1,      // image capture complete
        ImageTranStatus = 2     // image transfer status
    }

    public enum VideoEventType
    {
        VideoFrameComplete = 1  // snap frame complete
    }

    /// <summary>
    /// Codes are sparse and not in numeric order: Jan13WCode128 = 120 sits between 23 and 24. Don't
    /// index arrays by them or assume ranges.
    /// </summary>
    public enum CodeType
    {
        Unknown = 0,
        Code39 = 1,
        Codabar = 2,
        Code128 = 3,
        Discrete2of5 = 4,
        Iata = 5,
        Interleaved2of5 = 6,
        Code93 = 7,
        UpcA = 8,
        UpcE0 = 9,
        Ean8 = 10,
        Ean13 = 11,
        Code11 = 12,
        Code49 = 13,
        Msi = 14,
        Ean128 = 15,
        UpcE1 = 16,
        Pdf417 = 17,
        Code16k = 18,
        Code39FullAscii = 19,
        UpcD = 20,
        Code39Trioptic = 21,
        Bookland = 22,
        UpcaWCode128 = 23,
        Jan13WCode128 = 120,
        Nw7 = 24,
        Isbt128 = 25,
        MicroPdf = 26,
        Datamatrix = 27,
        Qrcode = 28,
        MicroPdfCca = 29,
        PostnetUs = 30,
        PlanetCode = 31,
        Code32 = 32,
        Isbt128Con = 33,
        JapanPostal = 34,
        AusPostal = 35,
        DutchPostal = 36,
        Maxicode = 37,
        CanadinPostal = 38,
        UkPostal = 39,
        MacroPdf = 40,
        MacroQrCode = 41,
        MicroQrCode = 44,
        Aztec = 45,
        AztecRune = 46,
        Distance = 47,
        Rss14 = 48,
        RssLimited = 49,
        RssExpanded = 50,
        Parameter = 51,
        Usps4c = 52,
        UpuFicsPostal = 53,
        Issn = 54,
        Scanlet = 55,
        Cuecode = 56,
        Matrix2of5 = 57,
        Upca_2 = 72,
        Upce0_2 = 73,
        Ean8_2 = 74,
        Ean13_2 = 75,
        Upce1_2 = 80,
        CcaEan128 = 81,
        CcaEan13 = 82,
        CcaEan8 = 83,
        CcaRssExpanded = 84,
        CcaRssLimited = 85,
        CcaRss14 = 86,
        CcaUpca = 87,
        CcaUpce = 88,
        CccEan128 = 89,
        Tlc39 = 90,
        CcbEan128 = 97,
        CcbEan13 = 98,
        CcbEan8 = 99,
        CcbRssExpanded = 100,
        CcbRssLimited = 101,
        CcbRss14 = 102,
        CcbUpca = 103,
        CcbUpce = 104,
        SignatureCapture = 105,
        Moa = 106,
        Pdf417Parameter = 112,
        Chinese2of5 = 114,
        Korean3Of5 = 115,
        DatamatrixParam = 116,
        CodeZ = 117,
        Upca_5 = 136,
        Upce0_5 = 137,
        Ean8_5 = 138,
        Ean13_5 = 139,
        Upce1_5 = 144,
        MacroMicroPdf = 154,
        OcrB = 160,
        OcrA = 161,
        ParsedDriverLicense = 177,
        ParsedUid = 178,
        ParsedNdc = 179,
        DatabarCoupon = 180,
        ParsedXml = 182,
        HanXinCode = 183,
        Calibration = 192,
        Gs1Datamatrix = 193,
        Gs1Qr = 194,
        Mainmark = 195,
        Dotcode = 196,
		GridMatrix = 200,
    }

    public enum FirmwareDownloadEvent
    {
        ScannerUfSessionStart = 11,
        ScannerUfDownloadStart = 12,
        ScannerUfDownloadProgress = 13,
        ScannerUfDownloadEnd = 14,        
        ScannerUFSessionEnd = 15
    }

    /// <summary>
    /// Value 2 is unassigned. Casting 2 gives an unnamed FileType.
    /// </summary>
    public enum FileType
    {
        JpegFileSelection = 1,
        BmpFileSelection = 3,
        TiffFileSelection = 4
    }
    
    /// <summary>
    /// On and off codes share no fixed offset. Led1 is 43/42 but Led2 is 45/46, so map each one
    /// explicitly.
    /// </summary>
    public enum LEDCode
    {
        Led1On = 43,
        Led2On = 45,
        Led3On = 47,
        Led1Off = 42,
        Led2Off = 46,
        Led3Off = 48
    }

    /// <summary>
    /// No explicit values, so these run 0 (B) to 9 (X) in declaration order. Reordering changes the
    /// numbers.
    /// </summary>
    public enum RSMDataType
    {
        B,
        C,
        F,
        W,
        I,
        D,
        L,
        A,
        S,
        X
    }

    /// <summary>
    /// The limits are typed differently (int, ushort, uint), so comparing across them may need
    /// casts.
    /// </summary>
    public static class Constant
    {
        public const int MaxNumDevices = 255;               // max number of scanners supported

        public const int MaxBuffSize = 1024;                // max buffer size

        public const int ScannerUfStatus = 16;              // Firmware update related 
        
        public const ushort VideoViewFinderParamNum = 324;  // enable/disable viewfinder


        public const ushort ImageFilterTypeParamNum = 304;  // enable/disable image filters

        public const int MaxParamLength = 2;                // max parameter value length

        public const uint MaxSerialNumberLength = 255;      // max serial number length
        
        public const int WavFileMaxSize = 10240;            // max length of wav file      
    }
   
}
