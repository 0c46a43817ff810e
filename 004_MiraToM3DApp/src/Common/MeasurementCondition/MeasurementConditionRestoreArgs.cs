/*
 * Tracks the state of a condition restore. It starts at None, Wait marks it Waiting without
 * raising anything, and Success or Fail set the final status and then raise Finished with null
 * event data.
 */
using System;

namespace MiraTo.M3DApp.Common.MeasurementCondition
{
    public class MeasurementConditionRestoreArgs
    {
        public enum Statuses
        {
            None,
            Waiting,
            Successed,
            Failed,
        }

        private Statuses status = Statuses.None;
        public Statuses Status
        {
            get { return status; }
        }

        public event EventHandler Finished;

        public void Wait()
        {
            this.status = Statuses.Waiting;
        }

        public void Success()
        {
            this.status = Statuses.Successed;
            if (Finished != null)
                Finished(this, null);
        }

        public void Fail()
        {
            this.status = Statuses.Failed;
            if (Finished != null)
                Finished(this, null);
        }
    }
}
