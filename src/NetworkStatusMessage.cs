using CommunityToolkit.Mvvm.Messaging.Messages;

namespace BelraTro
{
    /// <summary>
    /// Payload of a network status change (Key is "NETWORK_STATUS").
    /// </summary>
    public class KeyValueModel
    {
        public string Key { get; set; }
        public bool IsConnected { get; set; }
    }

    /// <summary>
    /// Messenger message App sends when connectivity changes.
    /// </summary>
    public class NetworkStatusMessage : ValueChangedMessage<KeyValueModel>
    {
        public NetworkStatusMessage(KeyValueModel value) : base(value)
        {
        }

        public bool IsConnected => Value != null && Value.IsConnected;
    }
}
