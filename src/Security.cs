/*
 * Reversibly scrambles a 32-character hex string as 128 bits against a fixed 16-character key.
 * SetEncryptData pads short input with F, parses it into 16 bytes and runs four steps. It XORs the
 * data with the key, folds the second half into the first, applies a fixed bit permutation built
 * from swaps, then folds the first half into the second. GetDecryptData runs the inverse steps in
 * reverse order, so it returns an encrypted value's padded source in uppercase hex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace PelveTro
{
    public class Security
    {
        private const string DefaultData = "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";
        private const string ModulusData = "JIUSZHEMERENXING";
        /// <summary>
        /// 转换数据（加） 传入的数据长度小于32的 用F补齐
        /// </summary>
        /// <param name="sourceData"></param>
        /// <returns></returns>
        public string SetEncryptData(string sourceData)
        {
            if (sourceData.Length < DefaultData.Length)
            {
                // An input of 1A2B becomes 1A2B followed by 28 F characters. Longer input is not
                // cut here, but only its first 32 characters are parsed below.
                sourceData = sourceData.PadRight(DefaultData.Length, 'F');
            }
            byte[] byteData = new byte[DefaultData.Length / 2];
            SetStringToByteArray(ref byteData, sourceData, DefaultData.Length);
            BitArray reData = new BitArray(byteData);
            byte[] byteKey = System.Text.Encoding.Default.GetBytes(ModulusData);
            // BitArray.Xor needs equal lengths, so the key must encode to exactly 16 bytes to
            // match the 128 data bits.
            BitArray key = new BitArray(byteKey);
            bool tempb = false;
            int i = 0;
            int len = reData.Count;
            reData.Xor(key);
            for (i = 0; i < len / 2; i++)
            {
                reData.Set(i, reData.Get(i) ^ reData.Get(len / 2 + i));
            }
            for (i = 0; i < len; i++)
            {
                tempb = reData.Get(i);
                // Because 87 is odd, i * 87 mod 128 reaches every position once; i = 1 swaps bits
                // 1 and 87, and i = 2 swaps bits 2 and 46. The swaps undo only when replayed from
                // the last index down, as GetDecryptData does.
                reData.Set(i, reData.Get((i * 87) % 128));
                reData.Set((i * 87) % 128, tempb);
            }
            for (i = 0; i < len / 2; i++)
            {
                reData.Set(len / 2 + i, reData.Get(i) ^ reData.Get(len / 2 + i));
            }
            reData.CopyTo(byteData, 0);
            return BitConverter.ToString(byteData).Replace("-", "");
        }
        /// <summary>
        /// 转换数据 （解）
        /// </summary>
        /// <param name="baseData"></param>
        /// <returns></returns>
        public string GetDecryptData(string baseData)
        {
            // Empty input and any length other than 32 both return an empty string rather than
            // throwing.
            if (baseData == string.Empty)
            { return string.Empty; }
            if (baseData.Length != DefaultData.Length)
            { return string.Empty; }
            byte[] byteData = new byte[DefaultData.Length / 2];
            SetStringToByteArray(ref byteData, baseData, baseData.Length);
            BitArray reData = new BitArray(byteData);
            byte[] byteKey = System.Text.Encoding.Default.GetBytes(ModulusData);
            BitArray key = new BitArray(byteKey);
            bool tempb = false;
            int i = 0;
            int len = reData.Count;
            // Undoes the steps in reverse: the second-half fold first, then the swaps, then the
            // first-half fold, and the key XOR last.
            for (i = 0; i < len / 2; i++)
            {
                reData.Set(len / 2 + i, reData.Get(i) ^ reData.Get(len / 2 + i));
            }
            for (i = len - 1; i >= 0; i--)
            {
                tempb = reData.Get(i);
                reData.Set(i, reData.Get((i * 87) % 128));
                reData.Set((i * 87) % 128, tempb);
            }
            for (i = 0; i < len / 2; i++)
            {
                reData.Set(i, reData.Get(i) ^ reData.Get(len / 2 + i));
            }
            reData.Xor(key);
            reData.CopyTo(byteData, 0);
            return BitConverter.ToString(byteData).Replace("-", "");
        }
        /// <summary>
        /// 32位16进制的转 16字节的转换
        /// </summary>
        /// <param name="byteArray"></param>
        /// <param name="baseString"></param>
        /// <param name="len"></param>
        private void SetStringToByteArray(ref byte[] byteArray, string baseString, int len)
        {
            // Reads len characters two at a time as hex, so 1AFF gives bytes 0x1A and 0xFF; a
            // non-hex character makes Convert.ToByte throw FormatException.
            for (int i = 0; i < len; i += 2)
            {
                byteArray[i / 2] = Convert.ToByte(baseString.Substring(i, 2), 16);
            }
        }

    }
}
