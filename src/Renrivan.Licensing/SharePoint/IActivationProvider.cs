/*
 * Activation store keyed by identifier: LoadData gives the record, LoadKey the saved key, and
 * SaveActivation stores a key with an optional expiry.
 */
using System;

namespace Renrivan.Licensing.SharePoint
{
    public interface IActivationProvider
    {
        ActivationData LoadData(string identifier);
        ActivationKey LoadKey(string identifier);
        void SaveActivation(string identifier, DateTime? validUntil, ActivationKey key);
    }
}
