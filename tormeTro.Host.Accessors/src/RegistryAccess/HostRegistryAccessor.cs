/*
 * Reads and writes string values in the HKEY_LOCAL_MACHINE hive. GetHostWorkFolder builds a folder
 * path from the WorkFolder value, using GetWorkFolderFromRegistry once per registry view. Host
 * settings live in a separate key, SOFTWARE\JalvaTec\tormeTro\Host, which
 * GetValueFromRegistryByKey reads and InsertHostRegistryValue writes, both through the 64-bit
 * view. Each public method catches exceptions itself.
 */
using Microsoft.Win32;
using tormeTro.Host.Accessors.Contracts.ServiceContracts;
using System;

namespace tormeTro.Host.Accessors.RegistryAccess
{
    public class HostRegistryAccessor : IHostRegistryAccessor
    {
        public string GetHostWorkFolder()
        {
            string workFolder = null;

            try
            {
                // Tenta ler do HKLM (contexto do serviço admin) tanto na visão 64-bit quanto 32-bit (fallback)
                workFolder = GetWorkFolderFromRegistry(RegistryView.Registry64);
                // An empty string counts as missing, so an empty 64-bit value also falls through
                // to the 32-bit view.
                if (string.IsNullOrEmpty(workFolder))
                {
                    workFolder = GetWorkFolderFromRegistry(RegistryView.Registry32);
                }

                if (string.IsNullOrEmpty(workFolder))
                {
                    throw new InvalidOperationException("A chave de registro 'HKLM\\SOFTWARE\\JalvaTec\\WorkFolder' não foi encontrada ou está vazia.");
                }

                // Example: a stored value D:\Data gives D:\Data\JalvaTec\tormeTro\Host; a trailing
                // backslash in the stored value would double the separator.
                workFolder += "\\JalvaTec\\tormeTro\\Host";
            }
            catch (Exception ex)
            {

            }

            return workFolder;
        }

        /// <summary>
        /// Yields the WorkFolder value as text for one view, or null when the key or value is
        /// absent or reading throws.
        /// </summary>
        private string GetWorkFolderFromRegistry(RegistryView registryView)
        {
            try
            {
                // Abrir o segmento da HKEY_LOCAL_MACHINE com a visão do registro fornecida
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
                {
                    using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\JalvaTec"))
                    {
                        if (key != null)
                        {
                            // Tenta obter o valor 'WorkFolder'
                            return key.GetValue("WorkFolder")?.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return null; // Retorna null se não encontrar o registro ou o valor
        }

        /// <summary>
        /// The argument names a value inside the fixed Host key, not a subkey path; it uses the
        /// same 64-bit view InsertHostRegistryValue writes to.
        /// </summary>
        public string GetValueFromRegistryByKey(string subkey)
        {
            try
            {
                // Abrir o segmento da HKEY_LOCAL_MACHINE na visão 64-bit do registro
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\JalvaTec\tormeTro\Host"))
                    {
                        if (key != null)
                        {
                            // Tenta obter o valor solicitado
                            return key.GetValue(subkey)?.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }

            return null; // Retorna null se não encontrar o registro ou o valor
        }

        public bool InsertHostRegistryValue(string subkey, string value)
        {
            string pathToRegistry = @"SOFTWARE\JalvaTec\tormeTro\Host";
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    // CreateSubKey opens the key for writing and creates missing parts of the
                    // path; lacking HKLM write access throws, which the catch turns into false.
                    using (var key = baseKey.CreateSubKey(pathToRegistry))
                    {
                        if (key is null)
                            return false;

                        // Writes a REG_SZ value, replacing any existing value of that name.
                        key.SetValue(subkey, value, RegistryValueKind.String);
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
