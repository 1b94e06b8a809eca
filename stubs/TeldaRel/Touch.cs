// Stand-in for the TeldaRel framework: tap sensing; the host taps the TapSensor component.
using UnityEngine;

namespace TeldaRel.Touch
{
    public class TouchInformation
    {
    }

    public interface ITapSensor
    {
        event NotifyEventHandler<TouchInformation> Tap;
        event NotifyEventHandler<TouchInformation> TapEnded;
        bool IsEnabled { get; set; }
    }

    /// <summary>A component sensing taps on its screen; enabled or not with the component.</summary>
    public class TapSensor : MonoBehaviour, ITapSensor
    {
        private NotifyEventHandler<TouchInformation> _tap;
        private NotifyEventHandler<TouchInformation> _tapEnded;

        event NotifyEventHandler<TouchInformation> ITapSensor.Tap
        {
            add { _tap += value; }
            remove { _tap -= value; }
        }

        event NotifyEventHandler<TouchInformation> ITapSensor.TapEnded
        {
            add { _tapEnded += value; }
            remove { _tapEnded -= value; }
        }

        public bool IsEnabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>The host's tap: raises Tap, then TapEnded, when enabled.</summary>
        public void Tap()
        {
            if (!IsEnabled)
            {
                return;
            }
            var args = new NotifyEventArgs<TouchInformation>(new TouchInformation());
            if (_tap != null)
            {
                _tap(this, args);
            }
            if (_tapEnded != null)
            {
                _tapEnded(this, args);
            }
        }
    }
}
