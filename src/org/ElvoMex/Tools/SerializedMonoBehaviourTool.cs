/*
 * Same Sirenix serialization bridge, for MonoBehaviourTool subclasses. The hidden
 * serializationData field holds what Unity's own serializer cannot, and the interface property
 * lets prefab handling read and replace it. Deserializing restores the data, then calls the
 * subclass hook. Serializing calls the hook, then writes the data. Objects Unity treats as
 * destroyed are skipped in both directions.
 */
using org.ElvoMex.Core;
using UnityEngine;
using Sirenix.Serialization;
using Sirenix.Utilities;

namespace org.ElvoMex.Tools
{
    public abstract class SerializedMonoBehaviourTool : MonoBehaviourTool, ISerializationCallbackReceiver, ISupportsPrefabSerialization
    {

        [SerializeField, HideInInspector]
        private SerializationData serializationData;

        SerializationData ISupportsPrefabSerialization.SerializationData
        {
            get { return this.serializationData; }
            set { this.serializationData = value; }
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            if (this.SafeIsUnityNull())
            {
                return;
            }
            // The data must be restored before OnAfterDeserialize, so overrides see fully
            // populated fields.
            UnitySerializationUtility.DeserializeUnityObject(this, ref this.serializationData);
            this.OnAfterDeserialize();
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            if (this.SafeIsUnityNull())
            {
                return;
            }
            // Runs before the data is written, so changes made in the hook are saved.
            this.OnBeforeSerialize();
            UnitySerializationUtility.SerializeUnityObject(this, ref this.serializationData);
        }
        
        protected virtual void OnAfterDeserialize() { }
        protected virtual void OnBeforeSerialize() { }
    }
}
