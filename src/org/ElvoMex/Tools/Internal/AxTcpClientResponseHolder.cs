/*
 * Holds the answer or the error for one transaction id and signals a waiting sender when it
 * arrives. The base class stores Response and Error and is always ready. ResponseHolder blocks
 * threads on LockObject until SetResponse, SetError or Unlock pulses it. ResponseHolderWeb only
 * raises a volatile flag for polling on a single thread.
 */
using System;
using Google.Protobuf;

namespace org.ElvoMex.Tools.Internal {
    public abstract class AResponseHolder<RS> where RS : IMessage<RS> {
        public readonly object LockObject = new();

        public AResponseHolder(ByteString trx) {
            Trx = trx;
        }

        public ByteString Trx { get; }

        public RS Response { get; private set; }

        public Exception Error { get; private set; }

        public virtual void SetResponse(RS response) {
            Response = response;
        }

        public virtual void SetError(Exception error) {
            // Error is set before Unlock, so a waiter that wakes up already sees it.
            Error = error;
            Unlock();
        }

        public virtual void Lock() {
        }

        public virtual void Unlock() {
        }

        public virtual bool IsReady() {
            return true;
        }
    }

    /// <summary>
    /// Locked until Unlock, which any thread may call: a waiter holding LockObject waits on it
    /// until IsReady, and Unlock wakes it.
    /// </summary>
    public class ResponseHolder<RS> : AResponseHolder<RS> where RS : IMessage<RS> {
        private bool _isCompleted;

        public ResponseHolder(ByteString trx) : base(trx) {
            // Starts out not ready; Lock is sealed, so this constructor call cannot reach an
            // override in a further subclass.
            Lock();
        }

        public override void SetResponse(RS response) {
            base.SetResponse(response);
            Unlock();
        }

        public sealed override void Lock() {
            lock (LockObject) _isCompleted = false;
        }

        public override void Unlock() {
            // The flag is set and PulseAll called under the same lock the waiter holds while
            // checking IsReady, so the wake-up cannot be missed.
            lock (LockObject) {
                _isCompleted = true;
                System.Threading.Monitor.PulseAll(LockObject);
            }
        }

        public override bool IsReady() {
            return _isCompleted;
        }
    }

    public class ResponseHolderWeb<RS> : AResponseHolder<RS> where RS : IMessage<RS> {
        private volatile bool _isCompleted;

        public ResponseHolderWeb(ByteString trx) : base(trx) {
        }

        public override void SetResponse(RS response) {
            base.SetResponse(response);
            _isCompleted = true;
        }

        public override void SetError(Exception error) {
            base.SetError(error);
            _isCompleted = true;
        }

        public override void Unlock() {
            base.Unlock();
            _isCompleted = true;
        }

        public override bool IsReady() {
            return _isCompleted;
        }
    }
}
