/*
 * IEncryptor that leaves the data unchanged: Encrypt and Decrypt each return a new array with the
 * same bytes, and Decrypt always reports success.
 */
using System;

namespace Dortatec
{
    public class NullEncryptor : IEncryptor
    {
        public NullEncryptor() { }

        public byte[] Encrypt(byte[] data)
        {
            var encrypted = new byte[data.Length];
            Array.Copy(data, 0, encrypted, 0, data.Length);
            return encrypted;
        }

        public bool Decrypt(byte[] data, out byte[] decrypted)
        {
            var d = new byte[data.Length];
            Array.Copy(data, 0, d, 0, data.Length);
            decrypted = d;
            return true;
        }
    }
    
}
