/*
 * Gives each card or device model a 16-bit code, with Unknown at the top value. Many members are
 * set as an offset from a base member such as NovaProHD, HDMICard, Mee200, T1, T1_4G, TCC70 or
 * VS1. Others are set implicitly as one past the member before. Because of this, re-basing or
 * inserting a member can silently shift codes further down. A few names share one code.
 */
namespace BRARARIO.MarsProxy.Mode
{
    /// <summary>
    /// The ushort base keeps every code in 0 to 0xFFFF, and an offset past that range fails to
    /// compile.
    /// </summary>
    [System.Serializable]
    public enum NSCardType : ushort
    {
        /// <summary>
        /// 发送卡
        /// </summary>
        Sender = 0x0001,
        /// <summary>
        /// 控制卡
        /// </summary>
        Controller = 0x0101,
        /// <summary>
        /// HDMI卡
        /// </summary>
        HDMICard = 0x1101,
        /// <summary>
        /// 采集卡
        /// </summary>
        Scanner = 0x4101,
        /// <summary>
        /// TV接收
        /// </summary>
        TVCard = 0x2101,
        FunctionCard = 0x8101,
        /// <summary>
        /// VirtualSender and MCTRL_660_8 are both 0x3101, so either name compares equal to that
        /// code, and Enum.ToString may return either.
        /// </summary>
        VirtualSender = 0x3101,
        /// <summary>
        /// MCTRL660-8 (model ID 0x3101)
        /// </summary>
        MCTRL_660_8 = 0x3101,

        /// <summary>
        /// NovaPro
        /// </summary>
        NovaProHD = 0x6101,
        /// <summary>
        /// 0x6101 + 32 = 0x6121. NovaProHD offsets are scattered through the file: 1 to 8, 15, 17
        /// to 24 and 31 to 33 are taken.
        /// </summary>
        NovaProHD_II = NovaProHD + 32,
        VP200 = NovaProHD + 1,
        V800 = NovaProHD + 2,
        V900 = NovaProHD + 3,

        VX2 = NovaProHD + 4,
        VX4 = NovaProHD + 5,
        VX4S = NovaProHD + 6,
        V700 = NovaProHD + 7,
        Nova3DHD = NovaProHD + 15,


        HDMICard6P = 0x9101,

        /// <summary>
        /// 0x1101 + 1 = 0x1102. HDMICard offsets already used elsewhere are 1 to 9, 11, 12, 15, 17
        /// and 18.
        /// </summary>
        E500 = HDMICard + 1,
        VX5 = NovaProHD + 8,
        MCTRL4K = HDMICard + 2,
        K4 = NovaProHD + 17,
        K4S = NovaProHD + 18,
        K4A = NovaProHD + 33,
        VD43 = NovaProHD + 19,

        VS1 = 0x7101,
        /// <summary>
        /// With no initializer, VS2 to VS4 take 0x7102 to 0x7104, and VP200U = VS1 + 4 continues at
        /// 0x7105.
        /// </summary>
        VS2,
        VS3,
        VS4,
        TVctrl_230R = NovaProHD + 20,

        D_DV18 = 0x7201,

        VP200U = VS1+4,
        VX2U = NovaProHD + 21,
        /// <summary>
        /// Follows VX2U (0x6116), so VX4U is 0x6117, equal to NovaProHD + 22.
        /// </summary>
        VX4U,

        CVT4K = 0x7203,
        CVT10 = 0x7208,

        MCTRLR5 = HDMICard + 3,
        K2U = NovaProHD + 23,
        K4U = NovaProHD + 24,
        VX2S = NovaProHD + 31,
        D_HM14_4K = 0x7202,
        JZ_AX100 = 0x9601, //38401
        T3 = 0x9602,//38402
        T6 = 0x9604,//38404
        T1 = 0x9605,//38405
        T2 = 0x9606,//38406
        T8 = 0x9608,//38408
        JT100 = 0x9609,//38409
        T1_4G = 0x960A,//38410
        DS_D40T01 = T1 + 33,//38438
        DS_D43T01 = T1 + 34,//38439
        T2_4G = 0x960B, //38411
        DS_D40T01_N = T1 + 40, //38445
        T4 = 0x960C,//38412
        T40 = 0x961B,//38427
        DS_D40T02_N = T1_4G + 24,//38434
        DS_D43T02_N = T1_4G + 25,//38435
        T50 = 0x961C,//38428
        T60 = 0x961D,//38429
        DS_D40T04_N = T1_4G + 26,//38436
        DS_D43T04_N = T1_4G + 27,//38437

        /// <summary>
        /// Uses TCC70, which is declared below it; C# allows this without a cycle, giving 0x9613 +
        /// 1 = 0x9614.
        /// </summary>
        T4A = TCC70+1,//38420
        TCC70 = 0x9613,//38419
        LCC70 = TCC70 + 2,//38421
        JT20 = 0x961E,//38430

        TCC60_YJ = 0x960F, //38415
        TCC50 = 0x960D,//38413
        Thundervier_S1 = 0x7302,

        KT3 = HDMICard + 5,
        MCTRL1600 = HDMICard + 4,
        SD2000E = 0x1302,
        MCTRL660_Pro = HDMICard + 6,
        /// <summary>
        /// Follows MCTRL660_Pro, so it is HDMICard + 7 = 0x1107.
        /// </summary>
        MCTRL660_ROE,
        MCTRL600_A = 0x1303,

        VX6 = 0x6201,

        J10 = 0x710B,
        N6,
        N9,
        VS7 = 0x7107,
        VS8,
        VX5S = 0x6202,
        VX6S,
        VM_Dual = 0x710A,

        V760 = 0x6124,
        VC2 = 0x6218,
        VC4,

        VS0 = 0x6123, //24867

        PJ1 = HDMICard + 8,

        K16 = 0x6204,


        ProUHD_Jr = 0x6205,

        K6s = 0x6206,//25094
        C1 = 0x7401,//29697
        /// <summary>
        /// Written in decimal: 29188 is 0x7204, which falls between CVT4K (0x7203) and VE7
        /// (0x7205).
        /// </summary>
        D_DP24_4K = 29188,
        MCTRL4K_ViewPro = 0x7109,//28937

        C3=0x74,//116

        VD28 = 0x6125,//24869

        ProUHD = 0x7504,//29956
        ATM = 0x7206,//29190

        E3000Ctrl = 0x76A2,//30370
        NovaPro_UHD = 0x8504,//34052
        SgLkDVIIp = 0x7601,
        SgLkDVIOp = SgLkDVIIp + 0x40,//30273
        E3000BkBd = E3000Ctrl + 0x20,//30402
        ThreeGSDIIp = 0x7607,
        DP11Ip = 0x7608,
        HDMI13Op = 0x7645, //30277
        HDMI13Ip = 0x7606,//30214
        F2Ctrl = 0x7503,//29955
        DLDVIIp = 0x7603,//30211
        DP12Ip = DLDVIIp + 2,//30213
        D12 = 0x7506, //29958
        VE7 = 0x7205,//29189
        HDMI20DP12IP = DP11Ip + 1, //30217

        E8000_1 = 0x7505,
        E8000_2 = 0x7647,
        E8000_3 = 0x7648,

        V960 = 0x6126,
        V1060 = 0x6207,
        UTA3000 = 0x620A,//25098
        TVSend_4K = 0x2102,
        SX100 = 0x5201,
        KT8 = HDMICard + 9,
        VX1 = 0x6127,
        VX400S = 0x6128,

        V1260 = 0x6208,
        V2460 = 0x6212,//25106

        VC24 = 0x621A,
        V1260n = 0x6214,
        VC10 = 0x6215,
        DSP600 = 0x6216,
        DSP400 = 0x6217,

        VX400SN = 0x6213,

        Prime_4K = 0x6209,

        H9 = 0x7B46,
        E3000_ControlCard = 0x7508,

        V10601 = 0x6027,//24615,

        D_4Input = 0x7701,

        /// <summary>
        /// 0x7701 + 5 = 0x7706, and the next three take 0x7707 to 0x7709. The two outputs after
        /// 0x7744 take 0x7745 and 0x7746.
        /// </summary>
        D_4HDMIIput = D_4Input+5,

        D_43GSDIIput,
        D_4DP11Iput,
        D_1HDMI20_1DP12Iput,
        D_1HDMI20_1DP12OutPut = 0x7744,
        D_4HDMIOutPut,
        D_4DVIOutPut,


        F_4DVIInput = 0x7801,
        /// <summary>
        /// Same layout shifted to 0x78xx: 0x7806 to 0x7809, then 0x7844 to 0x7846.
        /// </summary>
        F_4HDMI13Iput = F_4DVIInput+5,
        F_43GSDIIput,
        F_4DP11Iput,
        F_1HDMI20_1DP12Iput,
        F_1HDMI20_1DP12OutPut = 0x7844,
        F_4HDMI13OutPut,
        F_4DVIOutPut,

        CR4K_3D = HDMICard + 11,    //4364

        H_4xSLDVI_I = 0x7B00,
        H_4xDVI_O = 0x7B40,
        H_4xHDMI_O = 0x7B41,
        H_AUX_9U = 0x7B80,

        LP10SD1600 = HDMICard + 12,

        RSDIHDMIDPIpt = 0x7A01,
        RHDMIFiberOpt = 0x7A40,
        RSDIHDMIProcess = 0x7A41,
        H9CtrlCard = 0x750A,
        H5CtrlCard = 0x750B,
        HMVRCard = 0x7B47,
        HIPCCard = 0x7B05,
        F4Lite = 0x750C,
        HHDMI20DP12IMCard = 0x7B03,

        VX16s = 0x620B,//25099

        /// <summary>
        /// Mee200 offsets run out of order; among them, only +10 and +13 are unused.
        /// </summary>
        Mee200 = 0x2103,
        Mee400 = Mee200 + 1,
        Mee400C = Mee200 + 2,
        Mee210 = Mee200 + 3,
        Mee310 = Mee200 + 4,
        Mee350 = Mee200 + 14,
        TU20Pro = Mee200 + 5,//8456
        TU15Pro = Mee200 + 7,
        TU15 = Mee200 + 8,
        TU20 = Mee200 + 9,
        SMP4Pro = Mee200 + 11,
        SMP6Pro = Mee200 + 12,
        AMPS200N = Mee200 + 6,

        KT16E = HDMICard + 18,//4371
        KT8E = HDMICard + 15,//4368

        K4S_N = 0x6129,//24873
        VX4S_N = 0x612A,//24874
        H_20 = 0x7B48,//31560
        T30 = 0x9620,//38432
        T80 = 0x9611,//38417
        JT50 = 0x9612,//38418
        V1160 = 0x620D,//25101

        Vunit2000 = 0x7209,//29193,
        VX1000 = 0x620C,//25100,
        VX600 = 0x620E,//25102
        VX400 = 0x6211,//25105,
        V1060n = 0x620F,//25103,

        KT16C = HDMICard + 17,//4370,
        KT16E_CE = 0x1306,//4870,

        T3H = 0x9616,//38422,
        T4H = 0x9617,//38423,
        T6H = 0x9618,//38424,
        T8H = 0x9619,//38425,
        JT100H = 0x961A,//38426,

        MP8_JF = 0x1307,//4871 

        MTX4000 = 0x1180,//4480




        JT200 = 0x9621,//38433,
        /// <summary>
        /// 0x960A + 36 = 0x962E. T1 and T1_4G offsets interleave with literal 0x96xx codes such as
        /// T10 at 0x9628, so a new code there must be checked against both.
        /// </summary>
        DS_D40A03 = T1_4G + 36,//38446,
        TwoInOne = 0x9999,
        MSD700_1 = 0x1309,
        MGT1000 = 0x7D41,
        T10 = 0x9628,//38440,
        DS80L = 0x8105,//33029,
        CVT8_5G = 0x720A,//29194,
        DS80Pro = 0x720B,//29195,
        BUH6600 = 0x720C,//29196,
        U8H = 0x720D,//29197,

        DS_D43V32 = 0x6210,//25104,
        T30_J = 0x9629,//38441,
        H_4xFiber = 0x7B4A,//31562,
        T50_J = 0x962A,//38442,
        T60_J = 0x962B,//38443,
        DS_D43T01_N = T1 + 42,//38447,

        MGT400 = 0x7D46,
        MGT600 = 0x7D47,
        MGT1600 = 0x7D48,
        SGS1000 = 0x7D49,
        SGS400 = 0x7D4E,
        SGS600 = 0x7D4F,
        SGS1600 = 0x7D4A,
        MGT2000 = 0x7D4B,
        SGS2000 = 0x7D4C,

        ASD200 = 0x1305,

        /// <summary>
        /// 0xFFFF is the top ushort value, so an implicit member after it would fail to compile.
        /// </summary>
        Unknown = 0xFFFF,
    }
}
