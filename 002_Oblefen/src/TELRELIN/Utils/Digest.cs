/*
 * Computes MD5 digests as lowercase hexadecimal strings from a byte array, an open file stream, or
 * a file path.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.IO;

namespace TELRELIN.Utils
{
    public	class	Digest
    {
        //*** 计算字节的md5值
        public static string Md5(byte[] bytes)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] srcFileMd5 = md5.ComputeHash(bytes);
            string srcFileMd5_ = string.Empty;
            for (int i = 0; i < srcFileMd5.Length; i++)
            {
                // Each byte becomes two hex digits, e.g. 10 gives "a", padded to "0a"; 16 bytes
                // give 32 characters.
                srcFileMd5_ += Convert.ToString(srcFileMd5[i], 16).PadLeft(2, '0');
            }
            return srcFileMd5_.PadLeft(32, '0');
        }

        //*** 计算文件的md5
        public static string Md5(System.IO.FileStream file)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Hashes from the stream's current position to its end.
            byte[] srcFileMd5 = md5.ComputeHash(file);
            string srcFileMd5_ = string.Empty;
            for (int i = 0; i < srcFileMd5.Length; i++)
            {
                srcFileMd5_ += Convert.ToString(srcFileMd5[i], 16).PadLeft(2, '0');
            }
            return srcFileMd5_;
        }

        public static string Md5(string path)
        {
            // Returns null when no file exists at path; otherwise opens it and disposes the stream
            // after hashing.
            if (File.Exists(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
                    return Md5(fs);
                }
            }
            return null;

            
        }

    }


}
