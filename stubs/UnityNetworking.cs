// Stand-in for Unity's networking (UnityEngine.Networking), not its code: a NetworkBehaviour is a
// MonoBehaviour whose isLocalPlayer the host sets. Nothing is sent over a network.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; internal set; }
    }
}
