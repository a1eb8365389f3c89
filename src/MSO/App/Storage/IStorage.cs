/*
 * Declares a store exposing one read-write string, Info, and SetKey.
 */
using System;

namespace Pellavan.MSO.App.Storage
{
    public interface IStorage
    {
        String Info
        {
            get;
            set;
        }

        void SetKey(String key);
    }
}
