using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// ProtectedExchange class
    /// </summary>
    public class TDExchangeProtectedEmptyItem : ITDExchangeSystem
    {

        /// <summary>
        /// return message if initializing (before call <see cref="Next"/> method.)
        /// </summary>
        public TDExchangeUpdate Message { get; set; }


        #region constructor (out)
        ////////////////////////////////////////////////
        //
        // constructor (out)
        //







        #endregion


        public TDExchangeProtectedEmptyItem()
        {
        }




        #region public


        /// <summary>
        /// No path is available.
        /// </summary>
        /// <param name="Path">current file or directory path</param>
        /// <returns>Yes or No</returns>
        public bool CanChanged(string Path)
        {

            // Always refused, so no path can be chosen for this item.
            return false;
        }


        /// <summary>
        /// Initializing
        /// </summary>
        /// <param name="CombineDirectory">When directory is exists, *** Duties ***.
        /// <para>
        /// *** Yes mean override directory and file.</para>
        /// <para>*** No mean save exists directory &amp; file.</para>
        /// </param>
        /// <param name="OverrideFile">always new file create</param>
        /// <param name="MaxFreeSize">No care free size of disk</param>
        /// <param name="Item">parameter</param>
        /// <returns>Initializing all tasks ended.</returns>
        public bool Begin(bool CombineDirectory, bool OverrideFile, bool MaxFreeSize, TDExchangeItem Item)
        {

            // Always reports that nothing was set up, so the caller has no copy to run. This item
            // is handed out as the retry item when a stream read fails, where a retry could not
            // succeed.
            return false;
        }



        /// <summary>
        /// Skip to next item.
        /// </summary>
        /// <returns>Yes or No</returns>
        public bool Next()
        {
            // Always false: this item never has a next entry.
            return false;
        }


        /// <summary>
        /// ProtectedExchange another work.
        /// </summary>
        /// <returns>Yes or No</returns>
        public bool Working()
        {
            // Always false: there is no work to do.
            return false;
        }


        #endregion

    }

}
