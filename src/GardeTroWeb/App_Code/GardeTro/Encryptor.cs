/*
 * Encrypts and decrypts strings, returning Base64 text, either symmetrically with Rijndael or
 * asymmetrically with RSA. For Rijndael it uses a 256-bit key, a 128-bit block and PKCS7 padding,
 * and the key is the SHA-256 hash of a passphrase. The two symmetric methods share the IV held on
 * the instance: SymmetricEncrypt stores a fresh IV when none is set, and SymmetricDecrypt refuses
 * to run without one. Decryption therefore needs the same IV, either on the same instance or
 * restored through the IV property. RSA key pairs live in a machine key container named after a
 * user id; CreateAsymmetricKey returns the public half as XML for AsymmetricEncrypt, and
 * AsymmetricDecrypt reopens the container for the private half. Failures are logged under the
 * acting user, appended to ResponseMessage and returned as an empty string instead of being
 * thrown.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace GardeTro.Security
{
    public class Encryptor : GardeTro.Common.IAction
    {
        /// <summary>
        /// Only ever appended to by this class, so text from earlier failures stays in it across
        /// later calls on the same instance.
        /// </summary>
        private string mstrResponseMessage = "";
        /// <summary>
        /// Holds the IV that both symmetric methods read and SymmetricEncrypt may fill; with the
        /// 128-bit block size it must be 16 bytes.
        /// </summary>
        private byte[] mbteIV;
        /// <summary>
        /// Each public method sets this before its work, so the error handlers can cast it to int
        /// for the log entry.
        /// </summary>
        private int? mintActionUserId;

        public byte[] IV
        {
            get { return mbteIV; }
            set { mbteIV = value; }
        }

        public int? ActionUserId
        {
            get { return mintActionUserId; }
            set { mintActionUserId = value; }
        }

        public string ResponseMessage
        {
            get { return mstrResponseMessage; }
        }


        /// <summary>
        /// Generates a random 16-byte IV and stores it, so a later SymmetricEncrypt on this
        /// instance uses it instead of creating its own. It is returned so the caller can keep it
        /// for decryption; on failure the previously held IV, possibly null, is returned.
        /// </summary>
        public byte[] CreateIV(int intActionUserId)
        {
            RijndaelManaged Cipher = new RijndaelManaged();
            ActionUserId = intActionUserId;
            try
            {
                Cipher.KeySize = 256;
                Cipher.BlockSize = 128;
                Cipher.Padding = PaddingMode.PKCS7;
                Cipher.GenerateIV();
                IV = Cipher.IV;
                return IV;
            }
            catch (Exception ex)
            {
                GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                logWrite.Create("Error: Encryptor.Encrypt(). " + ex.Message, (int)ActionUserId, GardeTro.Log.LogType.Errors);
                logWrite = null;
                mstrResponseMessage = mstrResponseMessage + ex.Message;
                return IV;
            }
        }

        /// <summary>
        /// Produces Base64 of the ciphertext; PKCS7 pads up to the next 16-byte multiple. For
        /// example, a 5-byte value gives 16 bytes, or 24 Base64 characters, and a 16-byte value
        /// gives 32 bytes, or 44 characters, because a full padding block is added.
        /// </summary>
        public string SymmetricEncrypt(string strValue, string strEncryptionKey, int intActionUserId)
        {
            byte[] byteValue, byteKey, byteEncryptedValue;
            MemoryStream MemStream = new MemoryStream();
            UTF8Encoding UTFEncoding = new UTF8Encoding();
            RijndaelManaged Cipher = new RijndaelManaged();
            ICryptoTransform Encryptor;
            CryptoStream StreamEncryptor;
            SHA256Managed Hash = new SHA256Managed();

            try
            {
                ActionUserId = intActionUserId;
                Cipher.KeySize = 256;
                Cipher.BlockSize = 128;
                Cipher.Padding = PaddingMode.PKCS7;

                byteKey = UTFEncoding.GetBytes(strEncryptionKey);
                byteValue = UTFEncoding.GetBytes(strValue);
                
                // Hashing turns a passphrase of any length into exactly the 32 bytes a 256-bit key
                // requires.
                Cipher.Key = Hash.ComputeHash(byteKey);
                Cipher.GenerateIV();
                
                // When no IV is held, the newly generated one is stored on the instance so
                // SymmetricDecrypt can later find it; otherwise the held IV replaces the generated
                // one.
                if (mbteIV == null)
                {
                    Cipher.GenerateIV();
                    mbteIV = Cipher.IV;
                }
                else
                {
                    Cipher.IV = mbteIV;
                }
                
                Encryptor = Cipher.CreateEncryptor();
                StreamEncryptor = new CryptoStream(MemStream, Encryptor, CryptoStreamMode.Write);

                StreamEncryptor.Write(byteValue, 0, byteValue.Length);
                // Writes the padded final block; without this the stream would be missing the last
                // block and decryption would fail.
                StreamEncryptor.FlushFinalBlock();

                byteEncryptedValue = MemStream.ToArray();

                return Convert.ToBase64String(byteEncryptedValue);
            }
            catch (Exception ex)
            {
                GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                logWrite.Create("Error: Encryptor.Encrypt(string, string, int). " + ex.Message, (int)ActionUserId, GardeTro.Log.LogType.Errors);
                logWrite = null;
                mstrResponseMessage = mstrResponseMessage + ex.Message;
                return "";
            }
            finally
            {
                byteValue = null;
                byteKey = null;
                byteEncryptedValue = null;
                MemStream = null;
                UTFEncoding = null;
                Cipher = null;
                Encryptor = null;
                StreamEncryptor = null;
                Hash = null;
            }
        }

        /// <summary>
        /// Reverses SymmetricEncrypt and succeeds only with the same passphrase and the IV used for
        /// encryption; the result is decoded as UTF-8.
        /// </summary>
        public string SymmetricDecrypt(string strValue, string strEncryptionKey, int intActionUserId)
        {
            // Without an IV the method records a message in ResponseMessage and returns an empty
            // string; it does not throw.
            if (mbteIV != null && mbteIV.Length != 0)
            {
                byte[] byteValue, byteKey;
                MemoryStream MemStream = new MemoryStream();
                UTF8Encoding UTFEncoding = new UTF8Encoding();
                RijndaelManaged Cipher = new RijndaelManaged();
                ICryptoTransform Decryptor;
                CryptoStream StreamDecryptor;
                SHA256Managed Hash = new SHA256Managed();

                try
                {
                    ActionUserId = intActionUserId;
                    Cipher.KeySize = 256;
                    Cipher.BlockSize = 128;
                    Cipher.Padding = PaddingMode.PKCS7;

                    byteKey = UTFEncoding.GetBytes(strEncryptionKey);
                    // Malformed Base64 throws a FormatException here, which the handler below
                    // turns into an empty result.
                    byteValue = Convert.FromBase64String(strValue);
                    Cipher.Key = Hash.ComputeHash(byteKey);
                    Cipher.IV = mbteIV;
                    Decryptor = Cipher.CreateDecryptor();
                    StreamDecryptor = new CryptoStream(MemStream, Decryptor, CryptoStreamMode.Write);

                    StreamDecryptor.Write(byteValue, 0, byteValue.Length);
                    // In the default CBC mode a wrong key usually fails the padding check here and
                    // lands in the handler, whereas a wrong IV alone garbles only the first 16
                    // bytes.
                    StreamDecryptor.FlushFinalBlock();
                    return UTFEncoding.GetString(MemStream.ToArray());
                }
                catch (Exception ex)
                {
                    GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                    logWrite.Create("Error: Encryptor.Decrypt(string, string, int). " + ex.Message, (int)ActionUserId, GardeTro.Log.LogType.Errors);
                    logWrite = null;
                    mstrResponseMessage = mstrResponseMessage + ex.Message;
                    return "";
                }
                finally
                {
                    byteValue = null;
                    byteKey = null;
                    MemStream = null;
                    UTFEncoding = null;
                    Cipher = null;
                    Decryptor = null;
                    StreamDecryptor = null;
                    Hash = null;
                }
            }
            // Reached only when the IV is null or empty.
            mstrResponseMessage = mstrResponseMessage + "Failed to set one or more of the following Properties: IV. ";
            return "";
        }

        /// <summary>
        /// Takes the private key from the machine container for intUserId that CreateAsymmetricKey
        /// set up. It decrypts with PKCS#1 v1.5 padding (fOAEP false) and decodes the bytes as
        /// UTF-16 to match AsymmetricEncrypt.
        /// </summary>
        public string AsymmetricDecrypt(string strValue, string strPublicKey, int intUserId, int intActionUserId)
        {
            byte[] byteValue;
            CspParameters cspParam = new CspParameters(1);
            RSACryptoServiceProvider rsaCrypto;

            try
            {
                ActionUserId = intActionUserId;
                // Keeps the container in the machine key store rather than the current user's
                // profile.
                cspParam.Flags = CspProviderFlags.UseMachineKeyStore;
                cspParam.KeyNumber = (int)KeyNumber.Exchange;
                // Gives one key pair per user id; for example, user 42 maps to container
                // "GardeTro42".
                cspParam.KeyContainerName = "GardeTro" + intUserId;

                rsaCrypto = new RSACryptoServiceProvider(cspParam);

                byteValue = rsaCrypto.Decrypt(Convert.FromBase64String(strValue), false);
                return Encoding.Unicode.GetString(byteValue);
            }
            catch (Exception ex)
            {
                GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                logWrite.Create("Error: Encryptor.Decrypt(string, string, int, int). " + ex.Message, (int)ActionUserId, GardeTro.Log.LogType.Errors);
                logWrite = null;
                mstrResponseMessage = mstrResponseMessage + ex.Message;
                return "";
            }
            finally
            {
                byteValue = null;
                rsaCrypto = null;
            }
        }

        /// <summary>
        /// Needs only the public key XML. The text is encoded as UTF-16, two bytes per character,
        /// and PKCS#1 v1.5 caps the input at the modulus length minus 11 bytes. For example, a
        /// 128-byte modulus allows 117 bytes, which is 58 characters.
        /// </summary>
        public string AsymmetricEncrypt(string strValue, string strPublicKey, int intUserId, int intActionUserId)
        {
            byte[] byteValue;
            RSACryptoServiceProvider rsaCrypto = new RSACryptoServiceProvider();

            try
            {
                ActionUserId = intActionUserId;

                rsaCrypto.FromXmlString(strPublicKey);
                byteValue = rsaCrypto.Encrypt(Encoding.Unicode.GetBytes(strValue), false);
                return Convert.ToBase64String(byteValue);
            }
            catch (Exception ex)
            {
                GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                logWrite.Create("Error: Encryptor.Encrypt(string, string, int, int). " + ex.Message, (int)ActionUserId, GardeTro.Log.LogType.Errors);
                logWrite = null;
                mstrResponseMessage = mstrResponseMessage + ex.Message;
                return "";
            }
            finally
            {
                byteValue = null;
                // Disposing releases the provider; its key came from the XML, so no container is
                // left behind.
                rsaCrypto.Dispose();
            }
        }

        /// <summary>
        /// Constructing the provider with the container name opens the user's existing key pair or
        /// generates and persists a new one. Repeated calls for the same user therefore return the
        /// same public key, and ToXmlString(false) exports only the public parameters.
        /// </summary>
        public string CreateAsymmetricKey(int intUserId, int intActionUserId)
        {
            CspParameters cspPara = new CspParameters(1);
            RSACryptoServiceProvider objCryptoService;
            ActionUserId = intActionUserId;
            try
            {
                cspPara.Flags = CspProviderFlags.UseMachineKeyStore;
                cspPara.KeyNumber = (int)KeyNumber.Exchange;
                cspPara.KeyContainerName = "GardeTro" + intUserId;

                objCryptoService = new RSACryptoServiceProvider(cspPara);
               
                return objCryptoService.ToXmlString(false);
            }
            catch (Exception ex)
            {
                GardeTro.Log.LogItem logWrite = new GardeTro.Log.LogItem();
                logWrite.Create("Error: Encryptor.CreateAsymmetricKey(int, int). " + ex.Message, (int)ActionUserId, GardeTro.Log.LogType.Errors);
                logWrite = null;
                mstrResponseMessage = mstrResponseMessage + ex.Message;
                return "";
            }
        }
    }
}
