/*
 * Reads an encrypted repository file into an IRepository and copies known keys into a ZentatoInfo.
 * DeserializeRepository runs three steps in order: read all bytes, decrypt them with a fixed
 * Rijndael key and IV, then deserialize through the restricting binder. Each step turns its
 * failures into a RepositoryException keyed by that step and closes its streams in a finally
 * block.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.Serialization;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

namespace Symeza.RepositoryReader
{

  public class ZentatoRepositoryService
  {
    #region Contantes
    private const string CRYPTO_RGB_KEY = "CRYPTO-KEY-PLACEHOLDER-32-CHARS!";
    private const string CRYPTO_IV_KEY = "IV-PLACEHOLDER16";
    #endregion

    public ZentatoRepositoryService()
    {}

    public ZentatoInfo GetZentatoInfo(string registryRepositoryFile)
    {
      IRepository repository = this.DeserializeRepository(registryRepositoryFile);
      ZentatoInfo zentatoInfo = new ZentatoInfo();
      
      // The as-casts leave a property null when a key is absent or holds a non-string; ZentatoInfo
      // then reads it as empty.
      zentatoInfo.ProgramName = repository.GetValue("NOMEPROGRAMA") as String;
      zentatoInfo.Distribution = repository.GetValue("DISTRIBUICAO") as String;
      zentatoInfo.System = repository.GetValue("ID") as String;
      zentatoInfo.SystemName = repository.GetValue("NOME") as String;
      zentatoInfo.SubSystem = repository.GetValue("SUBID") as String;
      zentatoInfo.SubSystemName = repository.GetValue("SUBNOME") as String;

      object concatValue = repository.GetValue("CONCATSYSTEMINLOCALFOLDER");
      // Only a boxed bool is used; any other value keeps the default of false.
      if(concatValue is bool)
      {
        zentatoInfo.ConcatSystemInLocalFolder = (bool)concatValue;
      }

      return zentatoInfo;
    }

    public IRepository DeserializeRepository(string filePath)
    {
      byte[] fileByteBuffer = ReadFile(filePath);
      byte[] decryptedByteBuffer = Decrypt(fileByteBuffer);
      Hashtable hashtable = DeserializeHashtable(decryptedByteBuffer);

      // A null Hashtable from deserialization makes the HashtableRepository constructor throw, so
      // an empty or wrong-typed payload surfaces as an error here.
      return new HashtableRepository(hashtable);
    }

    private byte[] ReadFile(string filePath)
    {
      FileInfo fileInfo = new FileInfo(filePath);
      // A missing file is reported before opening, under its own message key.
      if (!fileInfo.Exists)
      {
        throw new RepositoryException("ErrorRepositoryFileNotFound");
      }

      FileStream streamFile = null;
      try
      {
        streamFile = fileInfo.OpenRead();

        byte[] fileByteBuffer = new byte[streamFile.Length];
        streamFile.Read(fileByteBuffer, 0, fileByteBuffer.Length);

        return fileByteBuffer;
      }
      catch
      {
        // Any open or read failure maps to this single key.
        throw new RepositoryException("ErrorReadingRepositoryFile");
      }
      finally
      {
        if (streamFile != null)
        {
          streamFile.Close();
        }
      }
    }

    private byte[] Decrypt(byte[] fileByteBuffer)
    {
      MemoryStream memoryStream = null;
      CryptoStream cryptoStream = null;
      try
      {
        memoryStream = new MemoryStream(fileByteBuffer);

        cryptoStream = new CryptoStream(memoryStream, CreateCryptoAlgorihtm(), CryptoStreamMode.Read);

        byte[] decryptedByteBuffer = new byte[fileByteBuffer.Length];
        cryptoStream.Read(decryptedByteBuffer, 0, decryptedByteBuffer.Length);

        return decryptedByteBuffer;
      }
      catch (Exception ex)
      {
        // A RepositoryException raised while building the decryptor is rethrown as is, so its more
        // specific key is not replaced.
        if (ex is RepositoryException)
        {
          throw ex;
        }

        throw new RepositoryException("ErrorDecryptingRepositoryFile");
      }
      finally
      {
        if (cryptoStream != null)
        {
          cryptoStream.Close();
        }

        if (memoryStream != null)
        {
          memoryStream.Close();
        }
      }
    }

    private ICryptoTransform CreateCryptoAlgorihtm()
    {
      try
      {

        RijndaelManaged cryptoAlgorithm = new RijndaelManaged();
        // Key and IV bytes come from ASCII encoding of the constants, so their byte lengths equal
        // their character counts; lengths that are not valid Rijndael key and block sizes make
        // creation fail and are reported as ErrorCreatingCryptoAlgorithm.
        return cryptoAlgorithm.CreateDecryptor(CreateCryptoKey(CRYPTO_RGB_KEY), CreateCryptoKey(CRYPTO_IV_KEY));
      }
      catch
      {
        throw new RepositoryException("ErrorCreatingCryptoAlgorithm");
      }
    }

    private byte[] CreateCryptoKey(string key)
    {
      return new ASCIIEncoding().GetBytes(key);
    }

    private Hashtable DeserializeHashtable(byte[] byteBuffer)
    {
      MemoryStream stream = null;

      try
      {
        stream = new MemoryStream(byteBuffer);

        IFormatter formatter = new BinaryFormatter();
        // The binder must be set before Deserialize so that every type named in the stream is
        // checked.
        formatter.Binder = new ZentatoRepositorySerializationBinder();

        object objectDeserialized = formatter.Deserialize(stream);

        // The root object is either the substituted proxy, whose Hash is returned, or a plain
        // Hashtable; anything else yields null.
        if (objectDeserialized is ZentatoDataBaseProxy)
        {
          return (objectDeserialized as ZentatoDataBaseProxy).Hash;
        }

        return objectDeserialized as Hashtable;
      }
      catch
      {
        throw new RepositoryException("ErrorDeserializingRepositoryFile");
      }
      finally
      {
        if (stream != null)
        {
          stream.Close();
        }
      }

    }

  }
}
