/*
 * Holds the per-machine configuration read from JSON, with a root object that wraps one AppConfig.
 * Every AppConfig property carries JsonRequired, so System.Text.Json deserialization fails when a
 * key is absent instead of silently keeping the initializer value. After loading,
 * CheckValidSetting reports values out of range. DaqSetting.CheckConfig and
 * VisualizationSetting.CheckConfig then read CalibMaxEvent and the histogram bounds to clamp the
 * user's saved settings.
 */
using System;
using System.Text.Json.Serialization;
using evberix.util;

namespace evberix.model
{
    public class AppConfigRoot
    {
        /// <summary>
        /// Initialized here so a root built in code, rather than read from JSON, starts with the
        /// defaults below instead of a null AppConfig.
        /// </summary>
        public AppConfig AppConfig { get; set; } = new AppConfig();
    }
    /*
    Velsavan_sbはGUIを含んでいない。設定値を読み込む部分はGUIしかない。よってDaqSettingやVisualizationSettingの直接操作は不可能。だが、ユーザー設定を保存して
    DAQ起動した場合にはconfig.jsonで定義された起動時ロードできる値の制限を超えてはいけないため、AppConfigも考慮して次回GUI起動時の保存値を変更をする必要がある。
    */
        public class AppConfig
    {
        /*
        一部の項目はasterisk_DAQなら任意で削除（undefined）しても動くが、このDAQでは挙動確認していないので、AppConfigと同様に必須扱いとして読み込み時にpath.jsonが変更しても
        問題ないようRequiredを付ける。
        必須として記載された値は、GUIから設定変更可能でないので、undefinedしてargsが読めないなどといった障害発生のリスクを回避する。
        */
        [JsonRequired]
        public int InterTrigMode { get; set; } = 3;

        [JsonRequired]
        public string SubBoardDllName { get; set; } = "INTPIX4NUHT.dll";

        /// <summary>
        /// Upper limit that DaqSetting.CheckConfig applies to the user's MaxCalibCount.
        /// </summary>
        [JsonRequired]
        public int CalibMaxEvent { get; set; } = 10000;

        [JsonRequired]
        public int LogFileMaxSize { get; set; } = 10;

        [JsonRequired]
        public int LogRotateMaxCount { get; set; } = 10;

        [JsonRequired]
        public int LogLevel { get; set; } = 10;

        [JsonRequired]
        public bool LogPrintThreadId { get; set; }

        /// <summary>
        /// HistArrayMaxValue and HistArrayMinValue are the bounds that
        /// VisualizationSetting.CheckConfig clamps the 1D histogram ADU range into.
        /// </summary>
        [JsonRequired]
        public int HistArrayMaxValue { get; set; } = 16383;

        [JsonRequired]
        public int HistArrayMinValue { get; set; } = -16383;

        [JsonRequired]
        public int TcpSocketTimeoutMsec { get; set; } = 180000;

        [JsonRequired]
        public int TcpQueueCapacity { get; set; } = 10;

        /// <summary>
        /// 値チェック
        /// バグなどでゼロや負値を指定してこないように数値チェックする
        /// </summary>
        /// <returns></returns>
        public bool CheckValidSetting(out string errMes)
        {
            // Each failed check appends its own line here, so the caller receives every problem at
            // once rather than only the first.
            errMes = string.Empty;
            bool valid = true;
            // Only the two values 2 and 3 pass; 0, 1, 4 or a negative value add a message.
            if(InterTrigMode != 2 && InterTrigMode != 3)
            {
                errMes += string.Format("InterTrigMode is invalid. it must be 2 or 3. but value is {0}{1}", InterTrigMode, Environment.NewLine);
                valid = false;
            }
            if(CalibMaxEvent <= 0)
            {
                errMes += string.Format("CalibMaxEvent is invalid. it must be > 0. but value is {0}{1}", CalibMaxEvent, Environment.NewLine);
                valid = false;
            }
            // Checked through Utils.CheckMinMax with the flag false, the same call
            // VisualizationSetting makes for its histogram ADU range.
            if (!Utils.CheckMinMax<int>(HistArrayMinValue, HistArrayMaxValue, false))
            {
                errMes += string.Format("Histogram array range is invalid. min:{0}, max:{1}{2}", HistArrayMinValue, HistArrayMaxValue, Environment.NewLine);
                valid = false;
            }
            if(LogFileMaxSize <= 0)
            {
                errMes += string.Format("LogFileMaxSize is invalid. it must be > 0. but value is {0}{1}", LogFileMaxSize, Environment.NewLine);
                valid = false;
            }
            if(TcpSocketTimeoutMsec <= 0)
            {
                errMes += string.Format("TcpSocketTimeoutMsec is invalid. it must be > 0. but value is {0}{1}", TcpSocketTimeoutMsec, Environment.NewLine);
                valid = false;
            }
            if(TcpQueueCapacity <= 0)
            {
                errMes += string.Format("TcpQueueCapacity is invalid. it must be > 0. but value is {0}{1}", TcpQueueCapacity, Environment.NewLine);
                valid = false;
            }
            // False if any check above failed; errMes then holds one line per failure and is empty
            // when the result is true.
            return valid;
        }
    }
}
