/*
 * Writes values in sequence into an unmanaged buffer through a cursor pos_. Byte arrays use the
 * same count-prefixed layout that IntPtrExR reads. Whoever allocates must size the buffer to cover
 * every write.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;

namespace TalriNix.SDK.Utils
{
	
	public struct IntPtrExW
	{
		public void allocate(int size, bool native)
		{
			ptr_ = IntPtr.Zero;
			
			if(native)
			{
				ptr_ = Natives.allocateBuffer(size);
				// release does not free memory from Natives.allocateBuffer, so it can be handed to
				// the native side.
				mem_release_ = false;
			}
			else
			{
				ptr_ = Marshal.AllocHGlobal(size);
				mem_release_ = true;
			}
			
			if(ptr_ == IntPtr.Zero)
			{
				throw new Exception("[IntPtrExW::allocate] Cant allocate ptr_");
			}
			
			pos_ = 0;
		}
		
		public void allocate(int size)
		{
			allocate(size, false);
		}
		
		/// <summary>
		/// The string is allocated here, so release frees it.
		/// </summary>
		public void allocateString(string str)
		{
			ptr_ = IntPtr.Zero;
			
			// A null str yields IntPtr.Zero and so raises the exception below.
			ptr_ = Marshal.StringToHGlobalAnsi(str);
			mem_release_ = true;
			
			if(ptr_ == IntPtr.Zero)
			{
				throw new Exception("[IntPtrExW::allocateString] Cant allocate string");
			}
		}
		
		public void release()
		{
		
			if(ptr_ == IntPtr.Zero)
			{
				throw new Exception("[IntPtrExW::release] Cant released ptr_");	
			}
			
			if(mem_release_)
			{	
				Marshal.FreeHGlobal(ptr_);	
				// Clearing ptr_ makes a second release throw rather than free the memory twice; a
				// native buffer keeps its pointer.
				ptr_ = IntPtr.Zero;
			}
		}
		
		public IntPtr ptr()
		{
			return ptr_;	
		}
		////////
		public void writeBool(bool val)
		{
			Marshal.WriteInt32(ptr_, pos_, Convert.ToInt32(val));			
			pos_ += 4;
		}		
		////////			
		public void writeInt8(byte val)
		{
			Marshal.WriteByte(ptr_, pos_, val);			
			pos_ += 1;
		}
		public void writeInt8Array(byte[] bytes)
		{
			writeInt32(bytes.Length);
			for(int i=0; i < bytes.Length; i++)
			{
				writeInt8(bytes[i]);
			}
		}
		/////////
		public void writeInt32(int val)
		{
			Marshal.WriteInt32(ptr_, pos_, val);			
			pos_ += 4;
		}		
		//////////
		public void writeString(string str)
		{
			// Takes 4 + n + 1 bytes for n encoded bytes: the count, the bytes, then a zero
			// terminator that the count does not include.
			byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
			
			writeInt8Array(bytes);
			writeInt8(0);
		}
		
		
		
		
		
		private IntPtr ptr_;
		private int pos_;
		private bool mem_release_;
	}
}
