using draveza.service;
using draveza.service.client;
using System;

namespace ServiceUI.Services.Clients
{
    /// <summary>
    /// Permet de gerer la commande à distance
    /// </summary>
    public interface IRemoteOrderManager : IDisposable
    {

        /// <summary>
        /// Permet de s'abonner au service remote
        /// </summary>
        void Initialize();
    }
}
