/*
 * Process-wide, lazily created holder of the settings object. The first GetConfig loads
 * config.json beside the executable into a default Config, and every later call returns that same
 * instance.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using talreDex.Mode;

namespace talreDex.Handler
{
    public sealed class LazyConfig
    {
        private static readonly Lazy<LazyConfig> _instance = new(() => new LazyConfig());
        private Config _config;

        public static LazyConfig Instance => _instance.Value;

        //有config.json就读 没有就用默认值
        public Config GetConfig()
        {
            if (_config != null)
            {
                return _config;
            }
            _config = new Config();
            string file = Path.Combine(AppContext.BaseDirectory, "config.json");
            try
            {
                if (File.Exists(file))
                {
                    // PopulateObject only overwrites keys present in the file, so missing keys
                    // keep Config's defaults. A parse error is logged, and the possibly partly
                    // filled object stays in use.
                    JsonConvert.PopulateObject(File.ReadAllText(file), _config);
                }
            }
            catch (Exception ex)
            {
                Services.Utils.SaveLog("config.json " + ex.Message);
            }
            return _config;
        }
    }
}
