/*
 * Reads values in sequence from a native buffer. A cursor pos_ starts at 0, and each read advances
 * it by the number of bytes consumed. Arrays and strings are prefixed with a count. As a struct,
 * each copy keeps its own cursor.
 */
using UnityEngine;
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TalriNix.SDK.Utils
{
	
	public struct IntPtrExR
	{
		public IntPtrExR(IntPtr ptr)
		{
			ptr_ = ptr;
			pos_ = 0;
		}
		
		public IntPtr ptr()
		{
			return ptr_;
		}
		
		public void set_ptr(IntPtr ptr)
		{
			ptr_ = ptr;
			pos_ = 0;
		}
		///////
		public bool readBool()
		{
			// Any nonzero 4-byte value reads as true.
			bool val = Convert.ToBoolean(Marshal.ReadInt32(ptr_, pos_));			
			pos_ += 4;			
			
			return val;
		}
		
		public bool[] readBoolArray()
		{
			int count = readInt32();
			
			bool[] bools = new bool[count];
			for(int i=0; i < count; i++)
			{
				bools[i] = readBool();	
			}
			
			return bools;
		}
		///////
		public int readInt32()
		{			
			int val = Marshal.ReadInt32(ptr_, pos_);			
			pos_ += 4;
			
			return val;			
		}
		
		public int[] readInt32Array()
		{
			int count = readInt32();
			
			int[] ints = new int[count];
			for(int i=0; i < count; i++)
			{
				ints[i] = readInt32();	
			}
			
			return ints;
		}
		///////
		public long readInt64()
		{			
			long val = Marshal.ReadInt64(ptr_, pos_);			
			pos_ += 8;
			
			return val;			
		}
		
		public long[] readInt64Array()
		{
			long count = readInt64();
			
			// Unlike the other arrays, the count here is 64-bit; a negative count throws
			// OverflowException.
			long[] longs = new long[count];
			for(int i=0; i < count; i++)
			{
				longs[i] = readInt64();	
			}
			
			return longs;
		}
		///////
		public byte readInt8()
		{	
			byte val = Marshal.ReadByte(ptr_, pos_);			
			pos_ += 1;
			
			return val;			
		}
		public byte[] readInt8Array()
		{
			int count = readInt32();
			
			byte[] bytes = new byte[count];
			for(int i=0; i < count; i++)
			{
				bytes[i] = readInt8();	
			}
			
			return bytes;
		}
		//////
		public string readString()
		{		
		
			int count = readInt32();
			StringBuilder sb = new StringBuilder();
			
			for(int i = 0; i < count; i++)
			{				
				// Each character takes 4 bytes and is cast to char, so count 2 with values 72 and
				// 105 gives "Hi" and consumes 12 bytes.
				sb.Append((char)readInt32());
			}
					
			return sb.ToString();	
		}
		
		public string[] readStringArray()
		{
			int count = readInt32();
			string[] strings = null;
			
			// For a count of 0 or less the result is null, not an empty array.
			if(count > 0)
			{
				strings = new string[count];
			}
			
			for(int i=0; i < count; i++)
			{
				strings[i] = readString();	
			}
			
			return strings;
		}
		
		
		private IntPtr ptr_;
		private int pos_;
	}

}
