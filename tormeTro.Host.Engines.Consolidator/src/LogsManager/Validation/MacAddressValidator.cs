using tormeTro.Host.Accessors.Contracts.DataContracts;
using tormeTro.Host.Engines.Contracts.ServiceContracts.LogsManager;
using System;
using System.IO;
using System.Linq;

namespace tormeTro.Host.Engines.Consolidator.LogsManager.Validation
{
    public sealed class MacAddressValidator : IMacAddressValidator
    {
        public MacAddressValidator() { }

        public void Validate(PrintLogDocument log)
        {
            if (log == null)
                throw new ArgumentNullException(nameof(log));

            if (log.Version != 9)
                throw new InvalidDataException($"Versão inválida para este validator: {log.Version}");

            foreach (var p in log.Printers)
            {
            }

            // Only an unset date (MinValue) is replaced, and it is filled with UTC time.
            if (log.CreatedDate == DateTime.MinValue)
                log.CreatedDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Returns upper-case, dash-separated pairs, or an empty string for blank, malformed or
        /// all-zero/all-FF input. Example: "a-b-c-d-e-f" becomes "0A-0B-0C-0D-0E-0F".
        /// </summary>
        public string NormalizeOrEmpty(string? mac)
        {
            if (string.IsNullOrWhiteSpace(mac)) return string.Empty;

            mac = mac.ToUpperInvariant();

            // Remove caracteres inválidos mantendo apenas A-F, 0-9 e '-'
            var filtered = new string(mac.Where(c => "0123456789ABCDEF-".Contains(c)).ToArray());

            // Split seguro (6 octetos)
            var parts = filtered.Split('-');
            // Colons are filtered out above, so "AA:BB:CC:DD:EE:FF" collapses to one part and is
            // rejected here, as is any part longer than one octet.
            if (parts.Length != 6 || parts.Any(p => p.Length > 2)) return string.Empty;

            // Converte pra bytes
            int[] bytes;
            // An empty part such as from "--" fails to parse and yields an empty result.
            try
            {
                bytes = parts.Select(p => Convert.ToInt32(p, 16)).ToArray();
            }
            catch
            {
                return string.Empty;
            }

            // 00-00-00-00-00-00 / FF-FF-FF-FF-FF-FF => inválido
            if (bytes.All(b => b == 0) || bytes.All(b => b == 255))
                return string.Empty;

            // Formata 2 dígitos por octeto
            return string.Join("-", parts.Select(p => p.PadLeft(2, '0')));
        }
    }
}
