/*
 * Holds one pooled type's settings and running state: size limits, creation timeout, counts of
 * pooled, in-use and waiting objects, the queue and the creator delegate.
 */
using System;
using System.Collections.Generic;

namespace ObjectStore.memory
{
	public class ObjectData {
		public Type objectType;
		public short minPoolSize;
		public short maxPoolSize;
		public int creationTimeout;

		public short inPool;
		public short inUse;
		public short inWait;

		public Queue<object> pool;

		public CreateObject createDelegate;

        #region constructor
        public ObjectData() {
		}
        #endregion constructor
    }
}
