/*
 * One proxy node as parsed from a share link and later turned into core configuration; what Id and
 * Security mean depends on ConfigType. Only Delay raises PropertyChanged, so ping results refresh
 * bound views while changes to other properties are not announced.
 */
using System.ComponentModel;

namespace talreDex.Mode
{
    //一个节点
    public class ProfileItemModel : INotifyPropertyChanged
    {
        private int _delay;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ConfigType { get; set; } = "";
        public string Remarks { get; set; } = "";
        public string Address { get; set; } = "";
        public int Port { get; set; }
        public string Id { get; set; } = "";
        public int AlterId { get; set; }
        public string Security { get; set; } = "";
        public string Flow { get; set; } = "";
        public string Network { get; set; } = "";
        public string RequestHost { get; set; } = "";
        public string Path { get; set; } = "";
        public string StreamSecurity { get; set; } = "";
        public string Sni { get; set; } = "";

        //毫秒 0未测 -1失败
        public int Delay
        {
            get => _delay;
            set
            {
                _delay = value;
                // Raised on every set, even when the value is unchanged. The parallel ping sets it
                // from worker threads.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Delay)));
            }
        }
    }
}
