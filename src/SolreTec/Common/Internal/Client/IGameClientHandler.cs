/*
 * Contract for handling a client response and for requesting a reconnect or a pin, each returned
 * as an observable response.
 */
using System;
using ZalmeNo.Internal.Proto.QuadaNia;

namespace SolreTec.Common.Internal.Client
{
    public interface IGameClientHandler
    {
        void ResponseHandle(PClientResponse clientResponse);

        IObservable<PClientResponse> RequestReconnect();
        IObservable<PClientResponse> RequestPin();
    }
}
