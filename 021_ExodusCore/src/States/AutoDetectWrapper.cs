/*
 * Instance access to the static AutoDetect, registered in the Unity container at startup for code
 * that resolves its services there.
 */
using System;

namespace Exodus.Core.States
{
    public interface IAutoDetectWrapper
    {
        void SetCurrentStateGetter(Func<IState> currentStateGetter);
        void Start();
        void Stop();
        void Restart();
    }

    public class AutoDetectWrapper : IAutoDetectWrapper
    {
        public void SetCurrentStateGetter(Func<IState> currentStateGetter) => AutoDetect.SetCurrentStateGetter(currentStateGetter);
        public void Start() => AutoDetect.Start();
        public void Stop() => AutoDetect.Stop();
        public void Restart() => AutoDetect.Restart();
    }
}
