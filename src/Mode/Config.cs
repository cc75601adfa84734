/*
 * Settings model filled from config.json by LazyConfig. Every property has a default, so keys
 * absent from the file keep them.
 */
using System;
using System.IO;

namespace talreDex.Mode
{
    public class Config
    {
        public UIItem uiItem { get; set; } = new UIItem();
        public GUIItem guiItem { get; set; } = new GUIItem();
        //代理核心 默认在exe旁边
        public string corePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "xray.exe");
    }

    public class UIItem
    {
        public bool enableDragDropSort { get; set; } = true;
    }

    public class GUIItem
    {
        public bool enableHWA { get; set; } = true;
    }
}
