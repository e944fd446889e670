/*
 * Checks Hasher and Encryptor from GardeTro.Security: a fixed hash output, a symmetric round trip
 * that needs the IV carried to a second instance, the empty result when no IV is set, and an
 * asymmetric key returned as XML that still decrypts what it encrypts.
 */
using GardeTro.Security;
using Xunit;

namespace GardeTro.Tests
{
    public class HasherTests
    {
        [Fact]
        public void HashIsSha1OfValueAndSaltInBitConverterForm()
        {
            Hasher hasher = new Hasher();

            // The expected value is written as hyphen-separated hex byte pairs, the form
            // BitConverter.ToString produces; any change to the algorithm or to how value and salt
            // are combined breaks it.
            Assert.Equal("A9-99-3E-36-47-06-81-6A-BA-3E-25-71-78-50-C2-6C-9C-D0-D8-9D", hasher.Hash("ab", "c", 1));
        }
    }

    public class EncryptorTests
    {
        [Fact]
        public void SymmetricRoundTripWithTheSameIV()
        {
            Encryptor encryptor = new Encryptor();
            // The IV is taken before encrypting and copied onto a new Encryptor, because a fresh
            // instance has no IV, as the next test shows.
            byte[] iv = encryptor.CreateIV(1);

            string strCipher = encryptor.SymmetricEncrypt("harbour slip 14", "key", 1);
            Encryptor decryptor = new Encryptor();
            decryptor.IV = iv;

            Assert.NotEqual("harbour slip 14", strCipher);
            Assert.Equal("harbour slip 14", decryptor.SymmetricDecrypt(strCipher, "key", 1));
        }

        [Fact]
        public void SymmetricDecryptWithoutIVReturnsEmptyWithItsMessage()
        {
            Encryptor encryptor = new Encryptor();

            // With no IV set, decrypt returns an empty string and puts a message mentioning the IV
            // in ResponseMessage instead of throwing.
            Assert.Equal("", encryptor.SymmetricDecrypt("AAAA", "key", 1));
            Assert.Contains("IV", encryptor.ResponseMessage);
        }

        [Fact]
        public void AsymmetricKeyEncryptsWhatTheKeyPairDecrypts()
        {
            Encryptor encryptor = new Encryptor();
            // Next's upper bound is exclusive, so the user number falls between 100000 and 899999.
            int intUserId = new System.Random().Next(100000, 900000);

            string strPublicKey = encryptor.CreateAsymmetricKey(intUserId, 1);
            string strCipher = encryptor.AsymmetricEncrypt("slip 14 code 4471", strPublicKey, intUserId, 1);

            Assert.Contains("<Modulus>", strPublicKey);
            // The returned XML holds a Modulus but no D element, yet decrypting with that same
            // string succeeds, so decryption does not depend only on the string passed in.
            Assert.DoesNotContain("<D>", strPublicKey);
            Assert.Equal("slip 14 code 4471", encryptor.AsymmetricDecrypt(strCipher, strPublicKey, intUserId, 1));
            Assert.Equal("", encryptor.ResponseMessage);
        }
    }
}
