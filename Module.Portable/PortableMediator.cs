using System;
using System.Collections.ObjectModel;
using System.Linq;
using Module.Portable.Models;

namespace Module.Portable
{
    public class PortableMediator
    {
        public static PortableMediator Instance { get; private set; }

        /// <summary>
        /// Raised after uploaded records were saved, so the query lists reload.
        /// </summary>
        public static event EventHandler PortableSaved;

        /// <summary>
        /// 通道按钮，Id 从 1 起，按配置的通道前缀顺序
        /// </summary>
        public ObservableCollection<PortableChannel> PortableChannelList { get; set; }

        /// <summary>
        /// The channel on/off state of the last BGK reply, as the instrument sent it.
        /// </summary>
        public string ChannelStateNum { get; set; }

        static PortableMediator()
        {
            Instance = new PortableMediator();
        }

        public PortableMediator()
        {
            var prefixs = Configuration.Instance.ChannelPrefixs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            PortableChannelList = new ObservableCollection<PortableChannel>(
                Enumerable.Range(1, prefixs.Length).Select(id => new PortableChannel() { ChannelId = id }));
        }

        public void PortableSave()
        {
            if (PortableSaved != null)
            {
                PortableSaved(this, EventArgs.Empty);
            }
        }
    }
}
