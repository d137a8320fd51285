/*
 * Holds the acquisition settings the user edits, each starting from a default when no saved value
 * exists. CheckValidSetting tests the values without changing them and gathers one message line
 * per problem. CheckConfig is the one method that writes to the object. It lowers MaxCalibCount to
 * the CalibMaxEvent of a loaded AppConfig and describes the change in its out message, so the
 * corrected value can be saved again.
 */
using System;
using System.IO;
using evberix.util;

namespace evberix.model
{
    /*
    Velsavan_sbはGUIを含んでいない。設定値を読み込む部分はGUIしかない。よってDaqSettingやVisualizationSettingの直接操作は不可能。だが、ユーザー設定を保存して
    DAQ起動した場合にはconfig.jsonで定義された起動時ロードできる値の制限を超えてはいけないため、AppConfigも考慮して次回GUI起動時の保存値を変更をする必要がある。
    */
    public class DaqSetting
    {
        public string IpAddress { get; set; } = "192.168.10.10";
        public int TcpPort { get; set; } = 24;
        public int UdpPort { get; set; } = 4660;
        public string Prefix { get; set; } = "";
        public uint RunId { get; set; } = 1U;
        public bool EnableUnlimitetEvents { get; set; } = false;
        public int MaxCalibCount { get; set; } = 10;
        public int MaxRunCount { get; set; } = 10;
        public bool UsePedestalData { get; set; }
        public string PedestalDataFilePath { get; set; } = "";
        public bool UseBadPixelMapData { get; set; }
        public string BadPixelMapDataFilePath { get; set; } = "";
        public bool UseGainMapData { get; set; }
        public string GainMapDataFilePath { get; set; } = "";
        public int HitCountingLower { get; set; } = 0;
        public int HitCountingUpper { get; set; } = 16383;
        public bool EnableSaveEventBinary { get; set; } = false;
        public bool EnableSaveTcpReceiveBinary { get; set; } = false;
        public bool EnableSaveSumFile { get; set; } = false;
        /// <summary>
        /// Defaults to the application's base directory, so a fresh setting points at a folder that
        /// exists and passes the Directory.Exists check below.
        /// </summary>
        public string OutputDirectoryPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        public bool EnableLiveOutput2dImage { get; set; }
        public bool EnableSaveLiveTiff { get; set; } = false;
        public bool EnableSaveLivePng { get; set; } = true;
        public string LiveOutputFilePath { get; set; } = "";
        public string LogCommentString { get; set; } = "";
        public bool EnableIntervalTrigger { get; set; } = true;

    //intervalタイミング信号をギャランティパルスにフィードバック（内部トリガ）か、外部からギャランティパルスを受けて取得するか
        public ExternalTriggerMode ExternalTriggerModeSelect { get; set; } = ExternalTriggerMode.nim_0_1;
    // intervalタイミング信号の出力レートを20Mhzか10MHzを選択する
        public IntervalTriggerClockMode IntervalTriggerClockModeSelect { get; set; }

        /// <summary>
        /// Validates the settings without modifying them. The result is false if any check fails,
        /// and errMes then gets one line per failing check.
        /// </summary>
        public bool CheckValidSetting(out string errMes)
        {
            errMes = string.Empty;
            bool valid = true;
            // RunId is unsigned, so this test matches only the value zero.
            if(RunId <= 0)
            {
                errMes += string.Format("Run ID must be >0. but setting is {0}.{1}", RunId, Environment.NewLine);
                valid = false;
            }
            if (!Utils.CheckMinMax<int>(HitCountingLower, HitCountingUpper, false))
            {
                errMes += string.Format("Hit Counting range is invalid. lower:{0}, upper:{1}{2}", HitCountingLower, HitCountingUpper, Environment.NewLine);
                valid = false;
            }
            // The else-if keeps a blank path from also being reported as nonexistent; each output
            // path yields at most one message.
            if (string.IsNullOrWhiteSpace(OutputDirectoryPath))
            {
                errMes += "Output Directory Path is Empty." + Environment.NewLine;
                valid = false;
            }
            else if (!Directory.Exists(OutputDirectoryPath))
            {
                errMes += "Output Directory Path is not exist : " + OutputDirectoryPath + Environment.NewLine;
                valid = false;
            }
            // The live-output path is checked only while live 2D output is enabled; when it is
            // off, any value, even an invalid one, is accepted.
            if (EnableLiveOutput2dImage)
            {
                if (string.IsNullOrWhiteSpace(LiveOutputFilePath))
                {
                    errMes += "Online Output 2D Image Directory Path is Empty." + Environment.NewLine;
                    valid = false;
                }
                else
                {
                    // dir stays null when GetDirectoryName throws, which makes the existence check
                    // further down skip and avoids a second message for the same path.
                    string dir = null;
                    try
                    {
                        // GetDirectoryName returns an empty string for a bare file name such as
                        // "live.png" and null for a root path. Throwing sends both cases into the
                        // same catch as a malformed path.
                        dir = Path.GetDirectoryName(LiveOutputFilePath);
                        if (string.IsNullOrEmpty(dir))
                        {
                            throw new Exception();
                        }
                    }
                    catch (Exception)
                    {
                        errMes += "Online Output 2D Image Directory Path is invalid path. : " + LiveOutputFilePath + Environment.NewLine;
                        valid = false;
                    }
                    // Only the containing folder must exist: for "D:\live\out.png" this checks
                    // "D:\live", and the file itself may be absent.
                    if (!string.IsNullOrWhiteSpace(dir) && !Directory.Exists(dir))
                    {
                        errMes += "Online Output 2D Image Directory is not exist : " + dir + "." + Environment.NewLine;
                        valid = false;
                    }
                }
            }

            // A prefix of six characters passes; seven or more is rejected.
            if(Prefix.Length > 6)
            {
                errMes += "Prefix(" + Prefix + ") Length must be < 6." + Environment.NewLine;
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// 読込したconfig.jsonの設定値がDAQ起動時ロード設定範囲外だった場合は保存値を変更して起動させる。
        /// </summary>
        /// <param name="config"></param>
        /// <param name="changeMes"></param>
        public void CheckConfig(AppConfig config, out string changeMes)
        {
            // Left empty when nothing is changed, so a non-empty changeMes means the object was
            // modified.
            changeMes = string.Empty;
            // DAQ起動時の設定ロードで、AppConfigの範囲外の値はロード時にエラーになるため、ここで範囲外だったら変更して保存値を変える。
            if(MaxCalibCount > config.CalibMaxEvent)
            {
                changeMes += string.Format("Calibrate event max count was changed from {0} to {1}, as the maximum allowed value in config.json is {2}.{3}", MaxCalibCount, config.CalibMaxEvent, config.CalibMaxEvent, Environment.NewLine);
                MaxCalibCount = config.CalibMaxEvent;
            }
        }
    }
}
