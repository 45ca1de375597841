/*
 * Rewrites packet buffers in place around a fixed 8-byte prefix that is never ciphered or encoded.
 * Encrypt and Decrypt pass only the bytes after it through PacketCipher, Compress and Decompress
 * Huffman-code those bytes with the two static coders, and UpdateCRC and IsValidCRC checksum from
 * offset 6. Both coders must be assigned before Compress or Decompress runs.
 */
using UnityEngine;
using System;
using Dradenia.Math;
using Dradenia.Network;

namespace Dradenia.Network
{
	public class MiddleFilter
	{
		public const int PREFIX_SIZE				 = 8;
		public static AHuffman huffmanC_small_type_j = null;
		public static AHuffman huffmanD_small_type_j = null;

#region Compress		      
	    public static void Encrypt(ref PacketBuff packetBuff,uint key)
		{
			if ( key == 0 || null == packetBuff || packetBuff.GetSize() <= PREFIX_SIZE )
			{
				return;
			}

			// Example: a 20-byte packet gives destSize 12, so bytes 8-19 are ciphered and the
			// prefix stays readable; a key of 0 or a packet of 8 bytes or fewer is left unchanged.
			ushort destSize = (ushort)(packetBuff.GetSize()-PREFIX_SIZE);
			byte[] bData = new byte[destSize];
			Array.Copy(packetBuff.GetData(),PREFIX_SIZE,bData,0,destSize);
			PacketCipher._vGqg(ref bData,destSize,key);
			bData.CopyTo(packetBuff.GetData(), PREFIX_SIZE);
		}
		
		public static void Decrypt(ref PacketBuff packetBuff,uint key)
		{
			if ( key == 0 || null == packetBuff || packetBuff.GetSize() <= PREFIX_SIZE )
			{
				return;
			}

			ushort destSize = (ushort)(packetBuff.GetSize()-PREFIX_SIZE);
			byte[] bData = new byte[destSize];
			Array.Copy(packetBuff.GetData(),PREFIX_SIZE,bData,0,destSize);
			PacketCipher._FPI4(ref bData,destSize,key);
			bData.CopyTo(packetBuff.GetData(), PREFIX_SIZE);
		}
		
		public static void Compress(ref PacketBuff packetBuff)
		{
			if ( null == packetBuff || packetBuff.GetSize() <= PREFIX_SIZE )
			{
				return;
			}

			byte[] destData;
			// The packet size plus 514 spare bytes bounds the encoded output; under 61440 the
			// encoder's array is used, and it must be exactly 61440 bytes or Compress throws.
			ushort maxSize = (ushort)(packetBuff.GetSize() + 2 + 512);
			if ( maxSize < 61440 )
			{
				destData = huffmanC_small_type_j.te;
				if ( destData.Length != 61440 )
				{
					throw new System.SystemException("destData.Length error:"+destData.Length);
				}
			}
			else
			{
				destData = new byte[maxSize];
			}
			ushort iDestDestStartIndex = 10;
			ushort srcSize = (ushort)(packetBuff.GetSize()-PREFIX_SIZE);
			byte[] bData = new byte[srcSize];
			byte[] bZipData = new byte[maxSize];
			ushort destSize = maxSize;
			// Bytes 8-9 of the output keep the original bytes 0-1, the uncompressed size, which
			// Decompress reads back to size and check its result; the encoded payload therefore
			// starts at offset 10.
			destData[8] = packetBuff.GetData()[0];
			destData[9] = packetBuff.GetData()[1];

			Array.Copy(packetBuff.GetData(),0,destData,0,PREFIX_SIZE);
			Array.Copy(packetBuff.GetData(),PREFIX_SIZE,bData,0,srcSize);
			huffmanC_small_type_j.Encode(bData,srcSize,ref bZipData,ref destSize);
			Array.Copy(bZipData,0,destData,iDestDestStartIndex,destSize);

			// Example: a 100-byte packet whose 92-byte payload encodes to 60 bytes becomes 70
			// bytes, and 70 is written into bytes 0-1.
			byte[] bSize = BitConverter.GetBytes(destSize+iDestDestStartIndex);
			destData[0] = bSize[0];
			destData[1] = bSize[1];
			packetBuff.SetData(destData,(ushort)(destSize+iDestDestStartIndex),(ushort)destData.Length);
		}

		public static void Decompress(ref PacketBuff packetBuff)
		{
			if ( null == packetBuff || packetBuff.GetSize() <= PREFIX_SIZE )
			{
				return;
			}

			// destSize is the original packet size that Compress stored at bytes 8-9; a value
			// below 8 cannot hold even the prefix, so the packet is rejected.
			ushort destSize = (ushort)(BitConverter.ToInt16(packetBuff.GetData(),PREFIX_SIZE));
			if ( destSize < PREFIX_SIZE || packetBuff.GetSize() < 10 )
			{
				throw new System.Exception("Warning R0004:Decode failed,RPCID="+packetBuff.m_Header.m_RPCID);
			}
			byte[] destData;
			if ( destSize < 61440 )
			{
				destData = huffmanD_small_type_j.te;
			}
			else
			{
				destData = new byte[destSize];
			}
			int iDestDestStartIndex = 10;
			ushort decodedSize = (ushort)(destSize-PREFIX_SIZE);
			byte[] bData = new byte[decodedSize];

			int srcSize = packetBuff.GetSize()-iDestDestStartIndex;
			byte[] bZipData = new byte[srcSize];

			Array.Copy(packetBuff.GetData(),0,destData,0,PREFIX_SIZE);
			Array.Copy(packetBuff.GetData(),iDestDestStartIndex,bZipData,0,srcSize);
			bool ret = huffmanD_small_type_j.Decode(bZipData,(ushort)srcSize,ref bData, ref decodedSize);
			// The decoded length plus the 8-byte prefix must equal that stored size, e.g. 92 + 8 =
			// 100, or decoding is treated as failed.
			if ( !ret || decodedSize+PREFIX_SIZE != destSize)
			{
				throw new System.Exception("Warning R0004:Decode failed,RPCID="+packetBuff.m_Header.m_RPCID);
			}
			bData.CopyTo(destData,PREFIX_SIZE);
			packetBuff.SetData(destData,destSize,(ushort)destData.Length);

		}
#endregion
		
		public static void UpdateCRC(ref PacketBuff packetBuff)
		{
			// The checksum starts at offset 6, just past bytes 2-5 where it is stored, so writing
			// it does not change the checksummed data.
			int iOffset = PREFIX_SIZE-2;
			packetBuff.m_Header.m_Reserved = Dradenia.Math.CRC.CRC32(
				packetBuff.GetData(), iOffset, packetBuff.GetSize());
			byte[] bTemp = BitConverter.GetBytes(packetBuff.m_Header.m_Reserved);
			packetBuff.GetData()[2] = bTemp[0];
			packetBuff.GetData()[3] = bTemp[1];
			packetBuff.GetData()[4] = bTemp[2];
			packetBuff.GetData()[5] = bTemp[3];
		}
		
		public static bool IsValidCRC(PacketBuff packetBuff)
		{
			int iOffset = PREFIX_SIZE-2;
			uint CRC = Dradenia.Math.CRC.CRC32(packetBuff.GetData(), iOffset, packetBuff.GetSize());
			// Compares against the header's m_Reserved field, so that field must already hold the
			// checksum to be checked.
			if ( packetBuff.m_Header.m_Reserved ==  CRC )
			{
				return true;
			}
			else
			{
				return false;
			}
		}		
	}
}
