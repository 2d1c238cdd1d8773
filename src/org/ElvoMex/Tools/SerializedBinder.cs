/*
 * Gives Binder subclasses Sirenix serialization. Data Unity cannot serialize itself is stored in a
 * hidden serialized field, which ISupportsPrefabSerialization exposes for prefab handling. Unity's
 * serialization callbacks forward to UnitySerializationUtility. Order matters: after
 * deserializing, the Sirenix data is restored before the subclass hook runs. Before serializing,
 * the subclass hook runs first, so its changes are captured.
 */
using org.ElvoMex.Core;
using UnityEngine;
using Sirenix.Serialization;
using Sirenix.Utilities;

namespace org.ElvoMex.Tools {
    public abstract class SerializedBinder : Binder, ISerializationCallbackReceiver, ISupportsPrefabSerialization {

        [SerializeField, HideInInspector]
        private SerializationData serializationData;

        SerializationData ISupportsPrefabSerialization.SerializationData {
            get { return this.serializationData; }
            set { this.serializationData = value; }
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize() {
            // Objects Unity already considers destroyed are skipped, so neither the utility nor
            // the hook touches them.
            if (this.SafeIsUnityNull())
            {
                return;
            }
            UnitySerializationUtility.DeserializeUnityObject(this, ref this.serializationData);
            this.OnAfterDeserialize();
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize() {
            if (this.SafeIsUnityNull())
            {
                return;
            }
            // The hook runs before the data is written, so any state it prepares is included.
            this.OnBeforeSerialize();
            UnitySerializationUtility.SerializeUnityObject(this, ref this.serializationData);
        }

        protected virtual void OnAfterDeserialize() { }
        protected virtual void OnBeforeSerialize() { }
    }
}
