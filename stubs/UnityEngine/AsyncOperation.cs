// Stand-in for Unity's AsyncOperation: the work is done when it is made; yielding it waits a frame.
namespace UnityEngine {
    public class AsyncOperation { }
}
