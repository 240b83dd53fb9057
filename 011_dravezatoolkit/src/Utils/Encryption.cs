using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace draveza.toolkit.Utils
{
    public static class Encryption
    {
        /// <summary>
        /// Key must be 16, 24 or 32 bytes and IV 16 bytes, or the setters throw
        /// CryptographicException. Default CBC with PKCS7 padding grows output to the next 16-byte
        /// multiple: 20 bytes become 32, and 16 become 32.
        /// </summary>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream MS = new MemoryStream();
            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;
            CryptoStream CS = new CryptoStream(MS, alg.CreateEncryptor(), CryptoStreamMode.Write);

            CS.Write(clearData, 0, clearData.Length);
            // Close flushes the final padded block. Reading MS before it would lose the last
            // block.
            CS.Close();

            return MS.ToArray();

        }

        /// <summary>
        /// Text is UTF-16 (Encoding.Unicode), so "abc" is 6 bytes, giving 16 cipher bytes and 24
        /// Base64 characters. Decrypt(string) must keep the same encoding, password and salt.
        /// </summary>
        public static string Encrypt(string clearText)
        {
            byte[] clearBytes =
              Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes("ENCRYPTION_PASSWORD_PLACEHOLDER",
                new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});
            // Call order matters: the key is the first 32 derived bytes and the IV the next 16.
            // Swapping the calls changes both values and breaks decryption of existing data.
            return System.Convert.ToBase64String(
                Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        /// <summary>
        /// Streams the file through in 4096-byte chunks, so large files are never held in memory.
        /// </summary>
        public static void Encrypt(string fileIn,
          string fileOut, string Password)
        {
            FileStream fsIn = new FileStream(fileIn,
              FileMode.Open, FileAccess.Read);
            FileStream fsOut = new FileStream(fileOut,
              FileMode.Create, FileAccess.Write);

            // The same password gives the same key and IV here as in the file Decrypt, which is
            // what makes the pair reversible.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});
            Rijndael alg = Rijndael.Create();

            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);

            CryptoStream cs = new
              CryptoStream(fsOut,
              alg.CreateEncryptor(), CryptoStreamMode.Write);

            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;

            // The last Read returns 0, and writing zero bytes is harmless.
            do
            {
                bytesRead = fsIn.Read(buffer, 0, bufferLen);
                cs.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);

            // Closing the CryptoStream writes the final block and also closes fsOut. fsIn must be
            // closed separately.
            cs.Close();

            fsIn.Close();

        }

        /// <summary>
        /// A wrong key, wrong IV or truncated data usually surfaces as a CryptographicException
        /// from Close, when the padding is checked.
        /// </summary>
        public static byte[] Decrypt(byte[] cipherData,
          byte[] Key, byte[] IV)
        {
            MemoryStream MS = new MemoryStream();
            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;
            CryptoStream CS = new CryptoStream(MS,
              alg.CreateDecryptor(), CryptoStreamMode.Write);

            CS.Write(cipherData, 0, cipherData.Length);
            CS.Close();

            return MS.ToArray();

        }

        /// <summary>
        /// Inverse of Encrypt(string). Input that is not valid Base64 throws FormatException.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            byte[] cipherBytes = System.Convert.FromBase64String(cipherText);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes("ENCRYPTION_PASSWORD_PLACEHOLDER",
                new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});
            byte[] decryptedData = Decrypt(cipherBytes,
              pdb.GetBytes(32), pdb.GetBytes(16));

            return Encoding.Unicode.GetString(decryptedData);
        }

        public static void Decrypt(string fileIn,
          string fileOut, string Password)
        {
            FileStream fsIn = new FileStream(fileIn,
              FileMode.Open, FileAccess.Read);
            FileStream fsOut = new FileStream(fileOut,
              FileMode.Create, FileAccess.Write);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
         0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});
            Rijndael alg = Rijndael.Create();

            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);

            CryptoStream cs = new
              CryptoStream(fsOut,
              alg.CreateDecryptor(), CryptoStreamMode.Write);

            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;

            do
            {
                bytesRead = fsIn.Read(buffer, 0, bufferLen);
                cs.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);

            cs.Close();

            fsIn.Close();
        }

        /// <summary>
        /// Bytes are read as UTF-8, and invalid sequences become U+FFFD rather than throwing.
        /// Failures are rethrown as a plain Exception with the message appended directly and no
        /// inner exception.
        /// </summary>
        public static string Base64Decode(string data)
        {
            try
            {
                System.Text.Decoder utf8Decode = new System.Text.UTF8Encoding().GetDecoder();
                byte[] todecode_byte = System.Convert.FromBase64String(data);
                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);

                string result = new string(decoded_char);

                return result;
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Error in base64Decode" + e.Message);
            }
        }

        public static byte[] Base64DecodeToBytes(string data)
        {
            try
            {
                return System.Convert.FromBase64String(data);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Error in base64Decode" + e.Message);
            }
        }

        public static string Base64Encode(string data)
        {
            try
            {
                return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data));
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Error in base64Encode" + e.Message);
            }
        }

        public static string Base64EncodeStream(Stream data)
        {
            try
            {
                // Reads from position 0 regardless of the current position. The stream must be
                // seekable and report Length.
                byte[] bytes = new byte[data.Length];
                data.Seek(0, SeekOrigin.Begin);
                data.Read(bytes, 0, (int) data.Length);

                return Base64EncodeStream(bytes);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Error in base64Encode" + e.Message);
            }
        }

        public static string Base64EncodeStream(byte[] data)
        {
            try
            {
                return System.Convert.ToBase64String(data);
            }
            catch (System.Exception e)
            {
                throw new System.Exception("Error in base64Encode" + e.Message);
            }
        }

        /// <summary>
        /// The hash ignores tabs, CR, LF and spaces, so files differing only in whitespace hash the
        /// same. The file is read as ASCII, so non-ASCII bytes become '?' first. The result is 32
        /// lowercase hex characters.
        /// </summary>
        public static string GetMD5File(string sFileName)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider x =
                new System.Security.Cryptography.MD5CryptoServiceProvider();
            string input;
            using (StreamReader sr = new StreamReader(sFileName, System.Text.Encoding.ASCII))
            {
                input = sr.ReadToEnd();
            }

            input = input.Replace("\t", "");
            input = input.Replace("\r", "");
            input = input.Replace("\n", "");
            input = input.Replace(" ", "");

            byte[] bs = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hashedBytes = x.ComputeHash(bs);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in hashedBytes)
            {
                sb.AppendFormat("{0:x2}", b);
            }

            return sb.ToString();
        }

        public static string GetMD5(string sText)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5Hasher =
                new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashedBytes;
            // ASCIIEncoding.Default is Encoding.Default, which is UTF-8 on .NET 5. Hashes match
            // GetMD5File's ASCII path only for ASCII text.
            hashedBytes =
                md5Hasher.ComputeHash(System.Text.ASCIIEncoding.Default.GetBytes(sText));

            // Convert encoded bytes back to a 'readable' string
            System.Text.StringBuilder hash = new System.Text.StringBuilder();
            for (int i = 0; i < hashedBytes.Length; i++)
            {
                hash.Append(hashedBytes[i].ToString("x2"));
            }

            return hash.ToString();
        }
    }
}
