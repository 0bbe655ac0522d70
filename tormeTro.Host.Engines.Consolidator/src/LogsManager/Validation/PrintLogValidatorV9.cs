/*
 * Rejects any log whose Version is not 9 by throwing InvalidDataException. A CreatedDate left at
 * DateTime.MinValue is replaced with the current UTC time, which changes the caller's document. A
 * null MAC validator fails at construction.
 */
using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using System;
using System.IO;

namespace tormeTro.Host.Engines.Consolidator.LogsManager.Validation
{
    public sealed class PrintLogValidatorV9 : IPrintLogValidator
    {
        private readonly IMacAddressValidator _mac;

        public PrintLogValidatorV9(IMacAddressValidator mac)
        {
            _mac = mac ?? throw new ArgumentNullException(nameof(mac));
        }

        public void Validate(PrintLogDocument log)
        {
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            if (log.Version != 9)
                throw new InvalidDataException($"Versão inválida para este validator: {log.Version}");

            foreach (var p in log.Printers)
            {
            }

            if (log.CreatedDate == DateTime.MinValue)
                log.CreatedDate = DateTime.UtcNow;
        }
    }
}
