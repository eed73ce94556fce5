/*
 * Turns the per-frame Rendering event into an Update event that carries the wall-clock time since
 * the previous tick. Start attaches Tick and resets the baseline time, and Stop detaches it.
 */
using System;
using System.Windows.Media;
using System.Windows;

namespace Runner.Logic
{
    public class CompositionTargetGameLoop
    {
        public delegate void UpdateHandler(object sender, TimeSpan elapsed);
        public event UpdateHandler Update;
        protected DateTime lastTick;

        void Tick(object sender, EventArgs e)
        {
            var currentTick = DateTime.Now;
            var duration = currentTick - lastTick;
 
            lastTick = currentTick;
            if (Update != null)
                Update(this, duration);
        }

        public void Start()
        {
            // Removing the handler first keeps repeated Start calls from attaching Tick twice.
            System.Windows.Media.CompositionTarget.Rendering -= Tick;
            System.Windows.Media.CompositionTarget.Rendering += Tick;
            // Without this reset, the first elapsed time would span the whole pause since the last
            // Stop.
            lastTick = System.DateTime.Now;
        }

        public void Stop()
        {
            System.Windows.Media.CompositionTarget.Rendering -= Tick;
        }
    }
}
