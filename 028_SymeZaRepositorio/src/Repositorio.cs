/*
 * Keeps named banks (Banco) of key/value records for each eLocalizacaoRegistro and reads and
 * writes them through a serializer that ServicoSerializadorBancoFactory picks for the location and
 * bank id. One shared instance, from GetRepositorio, caches deserialized banks under a key built
 * from the location, the upper-cased bank id and the current dynamic library id. Reads go through
 * that cache. Writes change the cached bank, or a new one, and then serialize the whole bank back.
 * For non-registry locations, a Hidden file flag is cleared for the write and set again after it.
 * Destroying a bank empties the whole cache, so later reads load again from storage.
 */
using System;
using System.Collections.Generic;
using Symeza.DynamicLibraries;

namespace SymeZa.Repositorio
{
    public class Repositorio
    {
        /// <summary>
        /// Lazily created single instance; the private constructor means GetRepositorio is the only
        /// way to get a Repositorio.
        /// </summary>
        private static Repositorio m_repositorio;

        private eLocalizacaoRegistro _ultimaLocalizacao;

        /// <summary>
        /// Cache of deserialized banks, keyed by the address built in ObterBancoEmCache; only
        /// non-null banks are ever stored.
        /// </summary>
        private Dictionary<string, Banco> bancos = new Dictionary<string, Banco>();

        private Repositorio()
        {
        }

        public static Repositorio GetRepositorio()
        {
            if (m_repositorio == null)
            {
                m_repositorio = new Repositorio();
            }
            return m_repositorio;
        }

        private string m_pastaBase;
        /// <summary>
        /// A null value is turned into an empty string on read, so callers never receive null.
        /// </summary>
        public string PastaBase
        {
            get
            {
                if (m_pastaBase == null)
                {
                    m_pastaBase = "";
                }

                return m_pastaBase;
            }
            set
            { m_pastaBase = value; }
        }

        private Library m_currentDynamicLibrary;
        /// <summary>
        /// Its Id becomes part of the cache key, so the same bank id under different libraries is
        /// cached as separate entries.
        /// </summary>
        public Library CurrentDynamicLibrary
        {
            get { return m_currentDynamicLibrary; }
            set { m_currentDynamicLibrary = value; }
        }

        /// <summary>
        /// Returns the cached bank, or deserializes it and caches it if storage returns one; a null
        /// result is not cached, so the next call tries storage again.
        /// </summary>
        private Banco ObterBancoEmCache(eLocalizacaoRegistro localizacao, string idBanco)
        {
            // For example, Temp with "BAnco1" and no library gives "TempBANCO1", and with a
            // library whose Id is 7 it gives "TempBANCO1_7"; ToUpper makes bank ids differing only
            // in case share one entry.
            string endereco = localizacao.ToString() + idBanco.ToUpper();
            if (this.CurrentDynamicLibrary != null)
            {
                endereco += "_" + this.CurrentDynamicLibrary.Id;
            }
            if (bancos.ContainsKey(endereco))
            {
                return bancos[endereco];
            }

            ServicoSerializadorBancoAbstrato servico = new ServicoSerializadorBancoFactory().Fabricar(localizacao, idBanco, this);
            Banco banco = servico.Deserializar(localizacao, idBanco);
            if (banco != null)
            {
                bancos.Add(endereco, banco);
            }

            return banco;
        }

        private void DestruirBancoEmCache(string localizacao, string idBanco)
        {
            bancos.Clear();
        }

        private void DestruirTodosBancosEmCache()
        {
            bancos.Clear();
        }

        /// <summary>
        /// Returns null both when the bank cannot be loaded and when Banco.ObterValor finds
        /// nothing, so callers cannot tell these cases apart.
        /// </summary>
        public object ObterValor(eLocalizacaoRegistro localizacao, string idBanco, string idRegistro)
        {
            Banco banco = ObterBancoEmCache(localizacao, idBanco);
            if (banco != null)
            {
                return banco.ObterValor(idRegistro);
            }
            return null;
        }

        /// <summary>
        /// Only sets the Hidden attribute on the serializer's encrypted file; it does nothing when
        /// the serializer gives no file name or the file does not exist.
        /// </summary>
        public void OcultarBanco(eLocalizacaoRegistro localizacao, string idBanco)
        {
            ServicoSerializadorBancoAbstrato servico = new ServicoSerializadorBancoFactory().Fabricar(localizacao, idBanco, this);
            string arqCifrado = servico.ObterNomeArquivoCifrado(localizacao, idBanco);
            if (arqCifrado == null)
                return;

            System.IO.FileInfo file = new System.IO.FileInfo(arqCifrado);
            if (file.Exists)
            {
                file.Attributes |= System.IO.FileAttributes.Hidden;
            }
        }

        /// <summary>
        /// The cached Banco is changed in place before serializing, so the cache and storage hold
        /// the same contents after the write.
        /// </summary>
        public void SetarValor(eLocalizacaoRegistro localizacao, string idBanco, string idRegistro, object valor)
        {
            ServicoSerializadorBancoAbstrato servico = new ServicoSerializadorBancoFactory().Fabricar(localizacao, idBanco, this);
            bool oculto = false;
            System.IO.FileInfo file = null;
            // The registry location has no file, so the Hidden handling is skipped there.
            if (localizacao != eLocalizacaoRegistro.Registry)
            {
                string nomeArquivo = servico.ObterNomeArquivoCifrado(localizacao, idBanco);
                file = new System.IO.FileInfo(nomeArquivo);
                // XOR removes Hidden here because the test has just shown the bit is set; oculto
                // remembers to set it again after serializing.
                if (file.Exists && (file.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                {
                    oculto = true;
                    file.Attributes = file.Attributes ^ System.IO.FileAttributes.Hidden;
                }
            }

            // A bank that is missing from storage starts empty; this new instance is serialized
            // but is not added to the cache, so the next read deserializes it.
            Banco banco = ObterBancoEmCache(localizacao, idBanco);
            if (banco == null)
            {
                banco = new Banco();
            }
            // The record id passes through Convert.ToString before reaching the bank.
            banco.SetarValor(Convert.ToString(idRegistro), valor);
            servico.Serializar(localizacao, idBanco, banco);

            if (oculto)
            {
                file.Attributes |= System.IO.FileAttributes.Hidden;
            }
        }

        /// <summary>
        /// Same flow as SetarValor, except that this method also checks for a null file name, and
        /// the bank is serialized even when it was missing and the record did not exist.
        /// </summary>
        public void RemoverValor(eLocalizacaoRegistro localizacao, string idBanco, string idRegistro)
        {
            ServicoSerializadorBancoAbstrato servico = new ServicoSerializadorBancoFactory().Fabricar(localizacao, idBanco, this);
            string nomeArquivo = servico.ObterNomeArquivoCifrado(localizacao, idBanco);
            bool oculto = false;
            System.IO.FileInfo file = null;
            if (localizacao != eLocalizacaoRegistro.Registry && nomeArquivo != null)
            {
                file = new System.IO.FileInfo(nomeArquivo);
                if (file.Exists && (file.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                {
                    oculto = true;
                    file.Attributes = file.Attributes ^ System.IO.FileAttributes.Hidden;
                }
            }

            Banco banco = ObterBancoEmCache(localizacao, idBanco);
            if (banco == null)
            {
                banco = new Banco();
            }
            banco.RemoverValor(Convert.ToString(idRegistro));
            servico.Serializar(localizacao, idBanco, banco);

            if (oculto)
            {
                file.Attributes |= System.IO.FileAttributes.Hidden;
            }
        }

        /// <summary>
        /// Deserializes directly, bypassing the cache, to learn whether the bank exists in storage;
        /// the serializer's destroy step runs only when it does.
        /// </summary>
        public void DestruirBanco(eLocalizacaoRegistro localizacao, string idBanco)
        {
            ServicoSerializadorBancoAbstrato servico = new ServicoSerializadorBancoFactory().Fabricar(localizacao, idBanco, this);
            Banco banco = servico.Deserializar(localizacao, idBanco);
            if (banco != null)
            {
                servico.DestruirBanco(localizacao, idBanco);
            }
            // The whole cache is emptied, not just this bank's entry, so every bank is reloaded on
            // its next read.
            DestruirTodosBancosEmCache();
        }

        /// <summary>
        /// Loading the bank has a side effect: it is cached when found.
        /// </summary>
        public bool ExisteBanco(eLocalizacaoRegistro localizacao, string idBanco)
        {
            Banco banco = ObterBancoEmCache(localizacao, idBanco);
            if (banco != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when the bank cannot be loaded; otherwise returns whatever
        /// Banco.ObterListaRegistros gives.
        /// </summary>
        public System.Collections.Hashtable ObterListaRegistros(eLocalizacaoRegistro localizacao, string idBanco)
        {
            Banco banco = ObterBancoEmCache(localizacao, idBanco);
            if (banco != null)
            {
                return banco.ObterListaRegistros();
            }
            return null;
        }

        /// <summary>
        /// Self-test against the Temp location. It writes four banks, including overwrites and null
        /// values, then checks reads that use different casing, missing records, a missing bank,
        /// and a read after DestruirBanco. It returns false at the first check that fails.
        /// </summary>
        public bool Testar()
        {
            SetarValor(eLocalizacaoRegistro.Temp, "BAnco1", "Registro1", "valorBanco1registro1");
            SetarValor(eLocalizacaoRegistro.Temp, "BAnco1", "Registro2", 2222222223.0);
            SetarValor(eLocalizacaoRegistro.Temp, "BAnco1", "Registro3", "valorBanco1registro3");
            SetarValor(eLocalizacaoRegistro.Temp, "BAnco1", "Registro1", "Sobrepondobanco1registro1");

            SetarValor(eLocalizacaoRegistro.Temp, "Bánco2", "Registro1b2", "valorBanco2registro1");
            SetarValor(eLocalizacaoRegistro.Temp, "Bánco2", "Registro2b2", 22222222);
            SetarValor(eLocalizacaoRegistro.Temp, "Bánco2", "Registro3b2", "valorBanco2registro3");
            SetarValor(eLocalizacaoRegistro.Temp, "Bánco2", "Registro1b2", null);
            SetarValor(eLocalizacaoRegistro.Temp, "Bánco2", "Registro5", null);

            SetarValor(eLocalizacaoRegistro.Temp, "BAnco3", "1", 11111111111L);
            SetarValor(eLocalizacaoRegistro.Temp, "BAnco3", "2", "óóóóóóó^d");
            SetarValor(eLocalizacaoRegistro.Temp, "BAnco3", "3", "%#%");

            SetarValor(eLocalizacaoRegistro.Temp, "4", "1^", "11111111111");
            SetarValor(eLocalizacaoRegistro.Temp, "4", "2", "óóóóóóó^d");
            SetarValor(eLocalizacaoRegistro.Temp, "4", "3", "+§,");

            // Bank "banco1" reaches the cache entry written as "BAnco1" because of ToUpper; the
            // test also expects the record "registro1" to be found although it was written as
            // "Registro1".
            if (ObterValor(eLocalizacaoRegistro.Temp, "banco1", "registro1") == null)
            {
                return false;
            }
            if (ObterValor(eLocalizacaoRegistro.Temp, "bánco2", "registro29") != null)
            {
                return false;
            }
            if (ObterValor(eLocalizacaoRegistro.Temp, "banco5", "registro1") != null)
            {
                return false;
            }
            // Registro1b2 was last set to null, so a null read is expected here.
            if (ObterValor(eLocalizacaoRegistro.Temp, "bánco2", "Registro1b2") != null)
            {
                return false;
            }
            if (ObterValor(eLocalizacaoRegistro.Temp, "Bánco2", "REGISTRO2b2") == null)
            {
                return false;
            }
            if (ObterValor(eLocalizacaoRegistro.Temp, "4", "2") == null)
            {
                return false;
            }

            // After the destroy the cache is empty, so the next read goes to storage and must find
            // nothing.
            DestruirBanco(eLocalizacaoRegistro.Temp, "Bánco2");
            if (ObterValor(eLocalizacaoRegistro.Temp, "Bánco2", "REGISTRO2b2") != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Drops every cached bank without touching storage; this has the same effect as
        /// DestruirTodosBancosEmCache.
        /// </summary>
        public void LimparCache()
        {
            bancos.Clear();
        }
    }
}
