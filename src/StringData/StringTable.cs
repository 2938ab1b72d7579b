/*
 * Serves the program's fixed text by index from a single byte array. The static constructor
 * unmasks the whole array once, before any getter can run, by XORing each byte with its index and
 * 170. Each GetStringN then turns a fixed slice into UTF-8 text on its first call and stores it in
 * decodedCache, so later calls return the same string without decoding again. The slices sit back
 * to back: each offset is the previous offset plus the previous length.
 */
using System.Text;
namespace StringData
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal class StringTable
	{
		/// <summary>
		/// Despite its name, this holds the bytes after unmasking, and Decode reads it directly.
		/// </summary>
		internal static byte[] encodedBytes;

		/// <summary>
		/// One slot per getter, 19 in all; null means the string has not been decoded yet.
		/// </summary>
		internal static string[] decodedCache;

		/// <summary>
		/// The result is stored before it is returned, so the ?? in each getter finds it on the
		/// next call. Offset and length count bytes, not characters, so a multi-byte UTF-8
		/// character takes up more than one unit of length.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			string text = Encoding.UTF8.GetString(encodedBytes, offset, length);
			decodedCache[index] = text;
			return text;
		}

		public static string GetString0()
		{
			// This slice covers bytes 0 to 61, so GetString1 starts at 62.
			return decodedCache[0] ?? Decode(0, 0, 62);
		}

		public static string GetString1()
		{
			return decodedCache[1] ?? Decode(1, 62, 7);
		}

		public static string GetString2()
		{
			return decodedCache[2] ?? Decode(2, 69, 3);
		}

		public static string GetString3()
		{
			// Sixty bytes from 72 end at 131, so GetString4 starts at 132.
			return decodedCache[3] ?? Decode(3, 72, 60);
		}

		public static string GetString4()
		{
			return decodedCache[4] ?? Decode(4, 132, 19);
		}

		public static string GetString5()
		{
			return decodedCache[5] ?? Decode(5, 151, 22);
		}

		public static string GetString6()
		{
			return decodedCache[6] ?? Decode(6, 173, 28);
		}

		public static string GetString7()
		{
			return decodedCache[7] ?? Decode(7, 201, 31);
		}

		public static string GetString8()
		{
			return decodedCache[8] ?? Decode(8, 232, 2);
		}

		public static string GetString9()
		{
			return decodedCache[9] ?? Decode(9, 234, 0);
		}

		public static string GetString10()
		{
			// Starts at the same offset, 234, as GetString9, because that slice has length zero.
			return decodedCache[10] ?? Decode(10, 234, 32);
		}

		public static string GetString11()
		{
			return decodedCache[11] ?? Decode(11, 266, 104);
		}

		public static string GetString12()
		{
			return decodedCache[12] ?? Decode(12, 370, 9);
		}

		public static string GetString13()
		{
			return decodedCache[13] ?? Decode(13, 379, 7);
		}

		public static string GetString14()
		{
			// 386 plus 128 gives 514, where GetString15 begins.
			return decodedCache[14] ?? Decode(14, 386, 128);
		}

		public static string GetString15()
		{
			return decodedCache[15] ?? Decode(15, 514, 14);
		}

		public static string GetString16()
		{
			return decodedCache[16] ?? Decode(16, 528, 65);
		}

		public static string GetString17()
		{
			return decodedCache[17] ?? Decode(17, 593, 11);
		}

		public static string GetString18()
		{
			// The last slice covers bytes 604 to 610.
			return decodedCache[18] ?? Decode(18, 604, 7);
		}

		static StringTable()
		{
			// Sized to match the 19 getters, indices 0 to 18.
			decodedCache = new string[19];
			var v = new byte[] {167, 161, 165, 163, 131, 130, 129, 128, 143, 142, 141, 140, 139, 138, 137, 136, 151, 150, 149, 148, 147, 146, 145, 144, 159, 158, 157, 156, 155, 154, 153, 152, 167, 166, 165, 164, 163, 162, 161, 160, 175, 174, 173, 172, 171, 170, 169, 168, 183, 182, 181, 180, 179, 178, 177, 176, 191, 190, 189, 188, 155, 157, 180, 233, 202, 189, 141, 155, 206, 207, 144, 205, 239, 233, 205, 204, 203, 202, 201, 200, 215, 214, 213, 212, 211, 210, 209, 208, 223, 222, 221, 220, 219, 218, 217, 216, 231, 230, 229, 228, 227, 226, 225, 224, 239, 238, 237, 236, 235, 234, 233, 232, 247, 246, 245, 244, 243, 242, 241, 240, 255, 254, 253, 252, 251, 250, 249, 248, 7, 6, 37, 35, 28, 27, 29, 28, 98, 115, 72, 64, 75, 113, 81, 109, 85, 85, 95, 117, 87, 81, 84, 94, 11, 6, 81, 80, 84, 7, 12, 7, 57, 58, 56, 61, 107, 109, 106, 52, 48, 49, 52, 47, 53, 77, 80, 71, 55, 88, 44, 92, 45, 43, 45, 91, 34, 42, 84, 87, 83, 47, 35, 32, 46, 95, 92, 44, 44, 86, 90, 47, 38, 82, 83, 32, 83, 48, 87, 80, 78, 40, 62, 65, 73, 75, 43, 56, 32, 64, 69, 69, 55, 68, 64, 68, 13, 120, 12, 123, 122, 126, 11, 126, 79, 73, 77, 75, 18, 53, 45, 36, 54, 123, 52, 48, 61, 58, 50, 46, 55, 115, 32, 52, 36, 62, 59, 49, 138, 206, 208, 217, 199, 221, 201, 201, 140, 131, 173, 171, 242, 213, 205, 196, 214, 155, 212, 208, 221, 218, 210, 206, 215, 147, 220, 216, 219, 222, 192, 212, 254, 226, 231, 231, 174, 253, 233, 236, 225, 235, 229, 229, 188, 167, 235, 235, 246, 226, 184, 172, 190, 252, 240, 244, 226, 227, 245, 245, 182, 245, 248, 250, 137, 128, 192, 154, 199, 207, 143, 140, 140, 195, 130, 132, 198, 132, 136, 128, 155, 149, 157, 157, 222, 136, 149, 137, 154, 154, 158, 209, 147, 150, 151, 157, 234, 138, 189, 189, 161, 140, 141, 137, 226, 176, 165, 178, 181, 174, 171, 171, 244, 251, 213, 211, 155, 173, 174, 178, 160, 233, 240, 144, 149, 150, 144, 131, 111, 121, 124, 65, 75, 15, 69, 67, 81, 87, 65, 77, 74, 66, 64, 5, 76, 94, 74, 74, 87, 80, 82, 29, 93, 85, 16, 123, 98, 117, 20, 109, 73, 103, 97, 121, 77, 99, 105, 108, 108, 35, 115, 116, 118, 119, 107, 119, 110, 104, 56, 108, 110, 63, 104, 114, 50, 82, 101, 101, 121, 84, 85, 81, 74, 89, 88, 91, 91, 79, 3, 3, 14, 26, 78, 108, 108, 44, 13, 11, 30, 23, 1, 89, 29, 16, 18, 9, 19, 16, 4, 81, 31, 25, 18, 26, 10, 33, 60, 43, 57, 32, 62, 33, 38, 109, 35, 46, 43, 103, 34, 42, 40, 123, 53, 54, 44, 58, 124, 60, 33, 32, 57, 34, 34, 54, 58, 54, 207, 133, 226, 253, 236, 143, 244, 238, 206, 202, 208, 226, 202, 194, 197, 203, 183, 177, 224, 250, 210, 214, 204, 205, 215, 215, 144, 233, 196, 210, 210, 149, 249, 227, 231, 252, 226, 235, 172, 239, 231, 163, 226, 238, 243, 233, 224, 165, 252, 242, 234, 234, 234, 191, 254, 248, 244, 252, 226, 244, 182, 229, 225, 251, 132, 130, 134, 142, 206, 183, 175, 129, 139, 147, 163, 141, 131, 134, 138, 203, 218, 186, 187, 184, 186, 160, 186, 180, 190, 167, 181, 163, 165, 167, 181, 161, 131, 138, 132};
			for (var i = 0; i < v.Length; i++)
			{
				// The mask changes with position: index 0 uses 0^170=170, index 1 uses 171 and
				// index 2 uses 168. The byte cast keeps only the low eight bits, so index 256 uses
				// 170 again and the mask repeats every 256 bytes. XOR undoes itself, so masking a
				// plain byte the same way gives the stored value.
				v[i] = (byte)(v[i] ^ i ^ 170);
			}
			// The array is published only after the loop, and the static constructor finishes
			// before any getter runs, so Decode never sees masked bytes.
			encodedBytes = v;
		}
	}
}
