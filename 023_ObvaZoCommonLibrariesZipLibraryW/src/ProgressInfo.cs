/*
 * Holds a progress counter and four text fields, all starting at zero or empty, for code that
 * reports how far a task has got.
 */
namespace ObvaZo.CommonLibraries.ZipLibraryWrapper
{
    public class ProgressInfo
    {
        public const int INITIAL_STEP_VALUE = 0;

        private int step;
        private string infoProgress;
        private string infoError;
        private string targetFile;
        private string curentDirectory;

        /// <summary>
        /// Every field starts as an empty string or zero rather than null, so only a setter given
        /// null can leave one null.
        /// </summary>
        public ProgressInfo()
        {
            step = INITIAL_STEP_VALUE;
            infoProgress = string.Empty;
            infoError = string.Empty;
            targetFile = string.Empty;
            curentDirectory = string.Empty;
        }

        /// <summary>
        /// Reset the step value
        /// </summary>
        public void ResetStep()
        {
            // Only the counter returns to its start value; the text fields keep whatever they
            // held.
            step = INITIAL_STEP_VALUE;
        }
        /// <summary>
        /// Reset all fields
        /// </summary>
        public void ResetAll()
        {
            step = INITIAL_STEP_VALUE;
            infoProgress = string.Empty;
            infoError = string.Empty;
            targetFile = string.Empty;
            curentDirectory = string.Empty;
        }
        /// <summary>
        /// Step++
        /// </summary>
        public void StepIncrement()
        {
            this.step++;
        }
        /// <summary>
        /// Step+=val
        /// </summary>
        public void StepIncrement(int val)
        {
            // No bounds are checked and val may be negative: a step of 3 plus -5 gives -2.
            this.step+=val;
        }
        public string CurentDirectory
        {
            get { return curentDirectory; }
            set { curentDirectory = value; }
        }
        public int Step
        {
            get { return step; }
            // The setter takes any int directly, so the step can jump without the increment
            // methods.
            set { step = value; }
        }
        public string InfoProgress
        {
            get { return infoProgress; }
            set { infoProgress = value; }
        }
        public string InfoError
        {
            get { return infoError; }
            set { infoError = value; }
        }
        public string TargetFile
        {
            get { return targetFile; }
            set { targetFile = value; }
        }
    }
}
