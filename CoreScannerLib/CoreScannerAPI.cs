/*
 * Declares the fixed numeric codes used with the scanner library: event and notification kinds,
 * scanner types, status, LED commands, file formats, firmware-download, image and video event
 * codes, and barcode symbology codes. A static class also holds size and parameter constants.
 * Every enum member has an explicit number, so reordering members keeps their values, while
 * editing a number changes any comparison or cast made against it.
 */
using System;

namespace CoreScannerLib
{
    #region Enums
    /// <summary>
    /// DecodedEventType
    /// </summary>
    public enum DecodeEventType
    {
        ScannerDecodeGood = 1
    }

    /// <summary>
    /// Each member is its own bit from 1 to 32, so kinds can be OR-ed together, e.g. Barcode |
    /// Image is 3, and tested with (mask &amp; EventType.Rmd) != 0; the type has no Flags
    /// attribute, so ToString on a combined value gives the number, not the names.
    /// </summary>
    public enum EventType : int
    {
        Barcode = 1,
        Image = 2,
        Video = 4,
        Rmd = 8,
        Pnp = 16,
        Other = 32
    }

    /// <summary>
    /// Scanner types
    /// </summary>
    public enum ScannerType
    {
        /// <summary>
        /// Numbering has gaps (4, 5, 10 and 12 have no member); casting such an int still gives a
        /// ScannerType without error.
        /// </summary>
        All = 1,
        Snapi = 2,
        SsiRs232 = 3,
        IbmHandheldUsb = 6,
        NixdorfModeB = 7,
        UsbKeyboardHid = 8,
        IbmTableTopUsb = 9,
        SsiBluetoothClassic = 11,
        Opos = 13
    }

    /// <summary>
    /// ParamNumber persistance value
    /// </summary>
    public enum ParamPersistance
    {
        /// <summary>
        /// Off is 0, so an unset ParamPersistance field reads as Off.
        /// </summary>
        ParamPersistanceOn = 1,
        ParamPersistanceOff = 0
    }

    /// <summary>
    /// RMD fields datatype indicators
    /// </summary>
    public enum RSMDataType
    {
        B = 0,
        C = 1,
        F = 2,
        W = 3,
        I = 4,
        D = 5,
        L = 6,
        A = 7,
        S = 8,
        X = 9
    }

    /// <summary>
    /// Scanner notifications
    /// </summary>
    public enum ScannerNotification
    {
        BarcodeMode = 1,
        ImageMode = 2,
        VideoMode = 3,
        /// <summary>
        /// Numbering jumps from 3 to 13; the values are set explicitly, not by position.
        /// </summary>
        DeviceEnabled = 13,
        DeviceDisabled = 14,
    }

    /// <summary>
    /// Status
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Success is 0, so default(Status) reads as Success; only 0 and 10 are named.
        /// </summary>
        Success = 0,
        Locked = 10
    }

    /// <summary>
    /// On and off codes follow no single offset: Led1 Off is 42, one below its On of 43, while Led2
    /// and Led3 Off are one above their On (46 after 45, 48 after 47).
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
    /// File types
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// There is no member for 2.
        /// </summary>
        JpegFileSelection = 1,
        BmpFileSelection = 3,
        TiffFileSelection = 4
    }

    /// <summary>
    /// DeviceNotification 
    /// </summary>
    public enum DeviceNotification
    {
        ScannerAttached = 0,
        ScannerDetached = 1
    }

    /// <summary>
    /// Firmwared Download Event Type
    /// </summary>
    public enum FirmwareDownloadEvent
    {
        /// <summary>
        /// The five values run 11 to 15 in declaration order; Constant.ScannerUfStatus is 16, the
        /// next number.
        /// </summary>
        ScannerUfSessionStart = 11,
        ScannerUfDownloadStart = 12,
        ScannerUfDownloadProgress = 13,
        ScannerUfDownloadEnd = 14,
        ScannerUFSessionEnd = 15
    }

    /// <summary>
    /// Video Event Type
    /// </summary>
    public enum VideoEventType
    {
        VideoFrameComplete = 1
    }

    /// <summary>
    /// Video Finder 
    /// </summary>
    public enum VideoViewFinder
    {
        /// <summary>
        /// Off is 0, so default(VideoViewFinder) is Off.
        /// </summary>
        On = 1,
        Off = 0
    }

    /// <summary>
    /// ImageEventType
    /// </summary>
    public enum ImageEventType
    {
        ImageComplete = 1,
        ImageTranStatus = 2
    }

    /// <summary>
    /// CodeType
    /// </summary>
    public enum CodeType
    {
        /// <summary>
        /// Values skip many numbers and are not in declaration order: Jan13WCode128 is 120 but
        /// declared between 23 and 24, so Enum.GetValues, which sorts by value, returns it after
        /// CodeZ (117).
        /// </summary>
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

    /// <summary>
    /// All the constant values
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// ScannerUFStatus
        /// Evaluated at compile time: 22 - 6 is 16.
        /// </summary>
        public const int ScannerUfStatus = 22 - 6;

        public const int MaxNumDevices = 255;

        /// <summary>
        /// 0x144 is 324 in decimal, well inside the ushort range of 0 to 65535.
        /// </summary>
        public const ushort VideoViewFinderParamNum = 0x144;

        /// <summary>
        /// 0x0130 is 304 in decimal.
        /// </summary>
        public const ushort ImageFilterTypeParamNum = 0x0130;

        public const int MaxBuffSize = 1024;

        public const int MaxParamLength = 2;

        /// <summary>
        /// Declared UInt32 unlike the int limits here, so assigning it to an int needs an explicit
        /// cast.
        /// </summary>
        public const UInt32 MaxSerialNumberLength = 255;

        /// <summary>
        /// 10240 is 10 × 1024, ten times MaxBuffSize.
        /// </summary>
        public const int WavFileMaxSize = 10240;


    }
    #endregion
}
