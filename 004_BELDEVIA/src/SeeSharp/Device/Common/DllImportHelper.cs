/*
 * Loads a native library by name, turns its exported functions into delegates of a caller-chosen
 * type, and frees the library on Dispose or finalization. The constructor throws when loading
 * fails, so every instance starts with a loaded handle.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BELDEVIA.SeeSharp.Device.Common
{
	public class DllImportHelper : IDisposable
	{
		public DllImportHelper(string dllName)
		{
			_libraryHandle = UnsafeMethods.LoadLibrary(dllName);
			if (_libraryHandle == IntPtr.Zero)
			{
				throw new DllNotFoundException();
			}
			_dllName = dllName;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);  //当子类存在终结器方法时，终结方法被调用，只有在dispose没有被调用的情况下才会调用终结方法释放资源
		}

		~DllImportHelper()
		{
			Dispose(false);
		}

		public T LoadExternalFunction<T>(string functionName) where T : class
		{
			IntPtr funPtr = UnsafeMethods.GetProcAddress(_libraryHandle, functionName);

			if (funPtr == IntPtr.Zero)
			{
				//提供了与错误代码关联（对应）的COM HRESULT。
				Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
			}
			// T should be a delegate type whose signature matches the export.
			return Marshal.GetDelegateForFunctionPointer(funPtr, typeof(T)) as T;
		}

		private void Dispose(bool disposing)
		{
			if (_libraryHandle != IntPtr.Zero)
			{
				if (!UnsafeMethods.FreeLibrary(_libraryHandle))
				{
					Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
				}
				// Clearing the handle makes a second Dispose or the later finalizer skip
				// FreeLibrary.
				_libraryHandle = IntPtr.Zero;
			}
		}

		IntPtr _libraryHandle;
		string _dllName;
	}
}
