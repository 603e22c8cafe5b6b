/*
 * Contracts for a file exchange: a receiver gets per-item updates and a final result with a cancel
 * flag, and the exchange system is started with Begin and advanced with Next.
 */
using System.Collections.Generic;

namespace TDDrawUser
{
    public interface ITDExchange
    {
        void FileExchangeResult(bool Cancel, List<TDExchangeItem> ItemList);
        void FileExchangeUpdate(TDExchangeItem Item);
    }

    public interface ITDExchangeSystem
    {
        TDExchangeUpdate Message { get; }
        bool CanChanged(string Path);
        bool Begin(bool CombineDirectory, bool OverrideFile, bool MaxVolumeSize, TDExchangeItem Item);
        bool Next();
        bool Working();
    }

}
