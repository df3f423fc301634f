/*
 * One progress report from the image converter: the phase, and the row reached out of the height.
 * The converter sends rows 0 to Height-1 and starts again at 0 in each phase.
 */
using System;

namespace StarPrism
{
    public class ImageConverterEventArgs : EventArgs
    {
        public enum EState
        {
            PreparingFilter,
            Filtering,
            Converting
        }

        public int CurrentProgress { get; private set; }
        public int MaxProgress { get; private set; }
        public EState State { get; private set; }

        public ImageConverterEventArgs(
            int currentProgress, int maxProgress, EState state)
        {
            CurrentProgress = currentProgress;
            MaxProgress = maxProgress;
            State = state;
        }
    }
}
