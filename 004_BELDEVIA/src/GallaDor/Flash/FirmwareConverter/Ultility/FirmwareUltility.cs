/*
 * Packs a firmware image into a file made of a fixed 4096-byte header holding the JSON of an
 * IxvoBexFirmwareInfo, followed by the image with every byte XORed against the MD5 of that JSON
 * taken while VerifyInfo is null. VerifyInfo stores that key XORed with the MD5 of the masked
 * payload, so unpacking can rebuild the key from the header text alone, recover the expected
 * payload hash, verify it and then unmask. The stream-returning DePackage reverses Package in
 * memory and is reused by the file-writing DePackage and by Check, while GetPackInfo only parses
 * the header. Both sides must serialize the info object identically for the key to match.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GallaDor.Flash.FirmwareConverter.Ultility
{
    class FirmwareUltility
    {
        /// <summary>
        /// Size of the header that Package fills and the unpacking methods read or skip; the JSON
        /// must fit in it, and the zero bytes after it mark where the JSON ends.
        /// </summary>
        static int HeaderLength = 4096;
        /// <summary>
        /// Chunk size for reading, masking and copying; because it is a multiple of the 16-byte MD5
        /// length, restarting the key index at each block keeps the mask pattern continuous across
        /// the payload.
        /// </summary>
        static int ProcessBlockSize = 65536;

        /// <summary>
        /// 打包
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        /// <param name="info"></param>
        public static void Package(string srcPath, string destPath, IxvoBexFirmwareInfo info)
        {
            // 分配文件校验头
            byte[] fileHeadeData = new byte[FirmwareUltility.HeaderLength];//4096byte


            // 计算固件信息MD5
            info.VerifyInfo = null;
            // The key is the MD5 of the compact JSON with VerifyInfo null; DePackage rebuilds this
            // exact string by swapping the stored value back to null.
            var md5 = ComputeMD5(JsonConvert.SerializeObject(info, Formatting.None));
          
            FileStream fileToRead = new FileStream(srcPath, FileMode.Open, FileAccess.Read);
            BinaryReader bReader = new BinaryReader(fileToRead);
            var length = fileToRead.Length;
            var processedDataStream = new MemoryStream(ProcessBlockSize);
            try
            {
                // Example: a 100,000-byte image gives one full block of 65,536 bytes and a
                // 34,464-byte remainder handled below.
                var blockCount = length / ProcessBlockSize;
                //逐块处理
                for (int i = 0; i < blockCount; i++)
                {
                    var blockData = bReader.ReadBytes(ProcessBlockSize);
                    for (int j = 0; j < FirmwareUltility.ProcessBlockSize; j++)
                    {
                        blockData[j] ^= md5[j % md5.Length];
                    }
                    processedDataStream.Write(blockData, 0, blockData.Length);
                }

                if (length % ProcessBlockSize > 0)
                {
                    var surplusData = bReader.ReadBytes((int)(length % ProcessBlockSize));
                    for (int j = 0; j < surplusData.Length; j++)
                    {
                        surplusData[j] ^= md5[j % md5.Length];
                    }
                    processedDataStream.Write(surplusData, 0, surplusData.Length);
                }
                // Rewind, since the stream overload of ComputeMD5 hashes from the current position
                // to the end.
                processedDataStream.Seek(0, SeekOrigin.Begin);
                // MD5 of the masked payload, i.e. of the bytes exactly as they will follow the
                // header in the output file.
                var checkSum = ComputeMD5(processedDataStream);
              

                // 组合处理后的MD5
                var checkSumHex = new StringBuilder();
                checkSumHex.Clear();
                for (int i = 0; i < checkSum.Length; i++)
                {
                    // md5 becomes key XOR payload checksum; DePackage XORs it with the rebuilt key
                    // to get the checksum back, since (k ^ c) ^ k == c.
                    md5[i] ^= checkSum[i];//异或
                    checkSumHex.AppendFormat("{0:X2}", md5[i]);
                }



                // 清空文件头
                for (int i = 0; i < fileHeadeData.Length; i++)
                {
                    fileHeadeData[i] = 0;
                }

                // 复制JSON内容
                info.VerifyInfo = md5;
                // Json.NET writes the byte array VerifyInfo as a quoted Base64 string, which is
                // the text DePackage searches for.
                byte[] jsonData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info, Formatting.None));

                // Array.Copy throws if the JSON is longer than 4096 bytes; otherwise the rest of
                // the header stays zero.
                Array.Copy(jsonData, fileHeadeData, jsonData.Length);
                // 写出文件头和文件内容
                FileStream fileToWrite = new FileStream(destPath, FileMode.Create);
                BinaryWriter bWriter = new BinaryWriter(fileToWrite);
                try
                {
                    bWriter.Write(fileHeadeData);

                    processedDataStream.Seek(0, SeekOrigin.Begin);
                    var count = processedDataStream.Length / FirmwareUltility.ProcessBlockSize;

                    var buffer = new byte[FirmwareUltility.ProcessBlockSize];
                    for (int i = 0; i < count; i++)
                    {
                        processedDataStream.Read(buffer, 0, FirmwareUltility.ProcessBlockSize);
                        bWriter.Write(buffer, 0, FirmwareUltility.ProcessBlockSize);
                    }
                  
                    if (processedDataStream.Length % FirmwareUltility.ProcessBlockSize > 0)
                    {
                        processedDataStream.Read(buffer, 0, (int)(processedDataStream.Length % FirmwareUltility.ProcessBlockSize));
                        bWriter.Write(buffer, 0, (int)(processedDataStream.Length % FirmwareUltility.ProcessBlockSize));
                    }
                }
                finally
                {
                    bWriter.Close();
                    fileToWrite.Close();
                }

            }
            finally
            {
                processedDataStream.Close();
                bReader.Close();
                fileToRead.Close();
            }
        }

        /// <summary>
        /// 解开升级包
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        public static IxvoBexFirmwareInfo DePackage(string srcPath, string destPath)
        {
            IxvoBexFirmwareInfo info;
            // Verification runs entirely in memory before destPath is opened, so a bad package
            // throws without creating or truncating the destination.
            var tempStream = DePackage(srcPath, out info);

            FileStream fileToWrite = new FileStream(destPath, FileMode.Create);
            BinaryWriter bWriter = new BinaryWriter(fileToWrite);
            try
            {
                var count = tempStream.Length / FirmwareUltility.ProcessBlockSize;
                tempStream.Seek(0, SeekOrigin.Begin);
                var buffer = new byte[FirmwareUltility.ProcessBlockSize];
                for (int i = 0; i < count; i++)
                {
                    tempStream.Read(buffer, 0, FirmwareUltility.ProcessBlockSize);
                    // Write(buffer) writes the whole 65,536-byte array, matching the full block
                    // just read.
                    bWriter.Write(buffer);
                }

                if (tempStream.Length % FirmwareUltility.ProcessBlockSize > 0)
                {
                    tempStream.Read(buffer, 0, (int)(tempStream.Length % FirmwareUltility.ProcessBlockSize));
                    bWriter.Write(buffer, 0, (int)(tempStream.Length % FirmwareUltility.ProcessBlockSize));
                }
                return info;
            }
            finally
            {
                tempStream.Close();
                bWriter.Close();
                fileToWrite.Close();
            }
        }

        /// <summary>
        /// Returns the unmasked firmware in a MemoryStream positioned at 0 that the caller must
        /// close; on any failure the stream is closed and the exception rethrown.
        /// </summary>
        public static MemoryStream DePackage(string srcPath, out IxvoBexFirmwareInfo info)
        {
            FileStream fileToRead = new FileStream(srcPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader bReader = new BinaryReader(fileToRead);
            // Payload size excludes the header, so a 104,096-byte package gives 100,000 bytes.
            var length = fileToRead.Length - FirmwareUltility.HeaderLength;
            var tempStream = new MemoryStream(ProcessBlockSize);
            try
            {
                // 读出文件头
                var headData = bReader.ReadBytes(FirmwareUltility.HeaderLength);
                // All 4096 bytes are decoded, so the string keeps the zero padding as trailing
                // '\0' characters.
                var headDataString = Encoding.UTF8.GetString(headData);

                // 反序列化文件头
                info = JsonConvert.DeserializeObject<IxvoBexFirmwareInfo>(headDataString);
                var verifyInfo = info.VerifyInfo;
                info.VerifyInfo = null;
                var verifyInfoBase64 = Convert.ToBase64String(verifyInfo);

                // Restores the JSON that Package hashed, where VerifyInfo was null; this assumes
                // the Base64 text appears only as that property value.
                var signDataString = headDataString.Replace("\"" + verifyInfoBase64 + "\"", "null");

                // The JSON ends at the first '\0' of the padding; if the header has none, IndexOf
                // yields -1 and Substring throws.
                var md5 = ComputeMD5(signDataString.Substring(0, signDataString.IndexOf('\0')));

                // 还原固件内容的MD5
                var firmwareMd5 = new byte[verifyInfo.Length];

                for (int i = 0; i < firmwareMd5.Length; i++)
                {
                    // Undoes the combination made in Package: stored value XOR key gives the MD5
                    // the masked payload must have. A VerifyInfo longer than 16 bytes throws here
                    // when md5 runs out.
                    firmwareMd5[i] = (byte)((verifyInfo[i] ^ md5[i]) & 0xFF);
                }

                // 复制文件进入临时内存

                var count = length / FirmwareUltility.ProcessBlockSize;

                for (int i = 0; i < count; i++)
                {
                    var buffer = bReader.ReadBytes(FirmwareUltility.ProcessBlockSize);
                    tempStream.Write(buffer, 0, buffer.Length);
                }

                if (length % ProcessBlockSize > 0)
                {
                    var buffer = bReader.ReadBytes((int)(length % ProcessBlockSize));
                    tempStream.Write(buffer, 0, buffer.Length);
                }



                // 计算文件校验信息
                tempStream.Seek(0, SeekOrigin.Begin);

                // Hashes the masked bytes as stored in the file, before unmasking, to compare with
                // the recovered checksum.
                var checkSum = ComputeMD5(tempStream);
                
                for (int i = 0; i < checkSum.Length; i++)
                {
                    if (checkSum[i] != firmwareMd5[i])
                    {
                        // A changed header field alters the key and a corrupted payload alters the
                        // checksum, so either one lands here; a VerifyInfo shorter than 16 bytes
                        // throws in this loop instead.
                        throw new Exception("Invalid firmware file.");
                    }
                }


                tempStream.Seek(0, SeekOrigin.Begin);
                var buffers = new byte[ProcessBlockSize];

                // Each block is read, unmasked and written back over itself; seeking back by the
                // amount just read restores the position for the in-place write.
                for (int i = 0; i < count; i++)
                {
                    tempStream.Read(buffers, 0, FirmwareUltility.ProcessBlockSize);
                    for (int j = 0; j < FirmwareUltility.ProcessBlockSize; j++)
                    {
                        // After the check above verifyInfo is exactly 16 bytes long, so this walks
                        // the same key as Package.
                        buffers[j] ^= md5[j % verifyInfo.Length];
                    }
                    tempStream.Seek(-ProcessBlockSize, SeekOrigin.Current);
                    tempStream.Write(buffers, 0, buffers.Length);
                }

                if (length % ProcessBlockSize > 0)
                {
                    tempStream.Read(buffers, 0, (int)(length % ProcessBlockSize));
                    for (int j = 0; j < length % ProcessBlockSize; j++)
                    {
                        buffers[j] ^= md5[j % verifyInfo.Length];
                    }
                    tempStream.Seek(-(int)(length % ProcessBlockSize), SeekOrigin.Current);
                    tempStream.Write(buffers, 0, (int)(length % ProcessBlockSize));
                }
                // Rewound so callers read the firmware from its start.
                tempStream.Seek(0, SeekOrigin.Begin);
                return tempStream;
            }
            catch
            {
                tempStream.Close();
                throw;
            }
            finally
            {
                bReader.Close();
                fileToRead.Close();
            }
        }

        /// <summary>
        /// Parses only the header, with no checksum check, so it returns the info even for a
        /// damaged payload.
        /// </summary>
        public static IxvoBexFirmwareInfo GetPackInfo(string srcPath)
        {
            FileStream fileToRead = new FileStream(srcPath, FileMode.Open, FileAccess.Read);
            BinaryReader bReader = new BinaryReader(fileToRead);
            var length = fileToRead.Length;
            var tempStream = new MemoryStream(ProcessBlockSize);
            try
            {
                // 读出文件头
                var headData = bReader.ReadBytes(FirmwareUltility.HeaderLength);
                var headDataString = Encoding.UTF8.GetString(headData);

                // 反序列化文件头
                return JsonConvert.DeserializeObject<IxvoBexFirmwareInfo>(headDataString);
            }
            finally
            {
                bReader.Close();
                fileToRead.Close();
            }
        }

        /// <summary>
        /// Runs the full unpack-and-verify in memory and maps any exception, including a missing
        /// file or malformed JSON, to false.
        /// </summary>
        public static bool Check(string path)
        {
            try
            {
                IxvoBexFirmwareInfo info;
                DePackage(path,out info);
                return true;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the string, the same encoding used for the JSON header.
        /// </summary>
        static byte[] ComputeMD5(string source)
        {
            byte[] sor = Encoding.UTF8.GetBytes(source);
            MD5 md5 = MD5.Create();
            return md5.ComputeHash(sor);
        }


        static byte[] ComputeMD5(byte[] source)
        {
            MD5 md5 = MD5.Create();
            return md5.ComputeHash(source);
        }

        /// <summary>
        /// Hashes from the stream's current position to its end, which is why callers seek to 0
        /// first.
        /// </summary>
        static byte[] ComputeMD5(Stream source)
        {
            MD5 md5 = MD5.Create();
            return md5.ComputeHash(source);
        }


    }
}
