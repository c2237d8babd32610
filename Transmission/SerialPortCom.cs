using System;
using System.Runtime.InteropServices;

namespace Transmission
{
    /// <summary>
    /// Thin wrapper over the Win32 serial handle. Set PortNum, BaudRate, ByteSize, Parity, StopBits
    /// and ReadTimeout before Open, because Open copies them into the device state.
    /// </summary>
    public class SerialPortCom
    {
        /// <summary>
        /// Field order and Int32 widths follow the native COMMTIMEOUTS layout. Reordering the
        /// fields would misplace the values passed to Get/SetCommTimeouts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct COMMTIMEOUTS
        {
            /// <summary>
            /// 两个字符的时间间隔。如果该时间内没有字符到来,则自动结束ReadFile
            /// </summary>
            public Int32 ReadIntervalTimeout;

            /// <summary>
            ///   读取一个字符的时间为ReadTotalTimeoutMultiplier＋ ReadTotalTimeoutConstant。
            /// </summary>
            public Int32 ReadTotalTimeoutMultiplier;

            /// <summary>
            ///   读取n个字符的时间为ReadTotalTimeoutMultiplier×n ＋ ReadTotalTimeoutConstant。
            /// </summary>
            public Int32 ReadTotalTimeoutConstant;

            /// <summary>
            ///   写入一个字符的时间为WriteTotalTimeoutMultiplier ＋ WriteTotalTimeoutConstant。
            /// </summary>
            public Int32 WriteTotalTimeoutMultiplier;

            /// <summary>
            ///   写入n个字符的时间为WriteTotalTimeoutMultiplier×n ＋ WriteTotalTimeoutConstant。
            /// </summary>
            public Int32 WriteTotalTimeoutConstant;
        }

        /// <summary>
        ///   设备控制块结构,对应函数GetCommState/SetCommState. Fields follow the native 28-byte DCB;
        ///   the char fields marshal as one ANSI byte each.
        /// </summary>
        public struct DCB
        {
            public int DCBlength; //    sizeof(DCB)                     
            public int BaudRate; //    当前波特率   
            //      Indicates whether the driver accepts Xon/Xoff characters.  
            //      If the driver receives an XoffChar character for a  
            //      stream, the driver will not send more data until an  
            //      XonChar character is received for the stream

            /// <summary>
            /// The native bit field word (fBinary, fParity, fOutxCtsFlow, ... fAbortOnError). Open
            /// builds it directly: bit 0 for binary mode, bit 1 for parity checking.
            /// </summary>
            public uint flags;
            public ushort wReserved;
            public ushort XonLim; //    传送前输入内存可用的最小字节数 
            public ushort XoffLim; //    传送前输入内存可用的最大字节数   
            public byte ByteSize; //    当前数据位宽度   
            public byte Parity; //    当前奇偶位模式    
            public byte StopBits; //    当前停止位宽   
            public Char XonChar; //    发送和接收的XON字符   
            public Char XoffChar; //    发送和接收的XOFF字符     
            public Char ErrorChar; //    在奇偶性检查失败下，被使用的值      
            public Char EofChar; //    结束文本模式的值:位值          
            public Char EvtChar; //    事件辩识字符     
            public ushort wReserved1; //    未使用，必须指定为0  
        }

        /// <summary>
        /// Passed by reference to ReadFile and WriteFile. Because the handle is opened without the
        /// overlapped flag, the calls complete synchronously and the zeroed struct is never waited
        /// on.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OVERLAPPED
        {
            public Int32 Internal; // reserved            
            public Int32 InternalHigh; // reserved            
            public Int32 Offset; // reserved                      
            public Int32 OffsetHigh; // reserved             
            public Int32 hEvent; // 必须设置为无信号状态                                
        }

        #region 变量声明

        private const UInt32 GENERIC_READ = 0x80000000;
        private const UInt32 GENERIC_WRITE = 0x40000000;

        private const int OPEN_EXISTING = 3;
        private const UInt32 PURGE_TXCLEAR = 0x0004;
        private const UInt32 PURGE_RXCLEAR = 0x0008;
        private const int INVALID_HANDLE_VALUE = -1;

        [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
        private static extern int CreateFile(
            string lpFileName, UInt32 dwDesiredAccess, int dwShareMode, int lpSecurityAttributes,
            int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll", EntryPoint = "GetCommState")]
        private static extern Boolean GetCommState(int hFile, ref DCB lpDCB);

        [DllImport("kernel32.dll", EntryPoint = "BuildCommDCB")]
        private static extern Boolean BuildCommDCB(string lpDef, ref DCB lpDCB);

        [DllImport("kernel32.dll", EntryPoint = "SetCommState")]
        private static extern Boolean SetCommState(int hFile, ref DCB lpDCB);

        [DllImport("kernel32.dll", EntryPoint = "GetCommTimeouts")]
        private static extern Boolean GetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts);

        [DllImport("kernel32.dll", EntryPoint = "SetCommTimeouts")]
        private static extern Boolean SetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts);

        [DllImport("kernel32.dll", EntryPoint = "ReadFile")]
        private static extern Boolean ReadFile(
            int hFile, Byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, ref OVERLAPPED lpOverlapped);

        [DllImport("kernel32.dll", EntryPoint = "WriteFile")]
        private static extern Boolean WriteFile(
            int hFile, Byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, ref OVERLAPPED lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FlushFileBuffers(int hFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool PurgeComm(int hFile, UInt32 dwFlags);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        private static extern Boolean CloseHandle(int hObject);

        [DllImport("kernel32.dll", EntryPoint = "GetLastError")]
        private static extern UInt32 GetLastError();

        /// <summary>
        /// Starting at INVALID_HANDLE_VALUE, Read, Write and Close treat an instance that was
        /// never opened as closed.
        /// </summary>
        private int hComm = INVALID_HANDLE_VALUE;

        #endregion

        public String PortNum; //流水口号（如COM1,COM2等)

        public int BaudRate; //传输速度（如9600）
        public Byte ByteSize; //每字节的数据位数
        public Byte Parity; //奇偶模式 
        public Byte StopBits; //停止位数
        public int ReadTimeout; //流读取超时时间 
        public bool Opened;

        public bool Open()
        {
            var dcb = new DCB();
            var CommTimeouts = new COMMTIMEOUTS();

            // Share mode 0 asks for exclusive access. A port that another process already holds
            // returns the invalid handle, and Open then returns false.
            hComm = CreateFile(PortNum, GENERIC_READ | GENERIC_WRITE, 0, 0, OPEN_EXISTING, 0, 0);
            if (hComm == INVALID_HANDLE_VALUE)
                return false;
            GetCommTimeouts(hComm, ref CommTimeouts);
            // Only a total constant is set, so each ReadFile returns after ReadTimeout
            // milliseconds with whatever bytes have arrived. With 200 ms, a read of 250 bytes
            // waits at most about 200 ms.
            CommTimeouts.ReadTotalTimeoutConstant = ReadTimeout;
            CommTimeouts.ReadTotalTimeoutMultiplier = 0;
            CommTimeouts.WriteTotalTimeoutMultiplier = 0;
            // Zero write multiplier and zero write constant mean writes have no total timeout.
            CommTimeouts.WriteTotalTimeoutConstant = 0;
            SetCommTimeouts(hComm, ref CommTimeouts);
            // The current state is read first, so any fields not set below keep the driver's
            // values.
            GetCommState(hComm, ref dcb);
            dcb.BaudRate = BaudRate;
            // Starting from 0 discards the driver's flag bits. Only binary mode and, when Parity
            // is non-zero, parity checking stay on.
            dcb.flags = 0;
            dcb.flags |= 1;
            if (Parity > 0)
            {
                dcb.flags |= 2;
            }
            dcb.Parity = Parity;
            dcb.ByteSize = ByteSize;
            dcb.StopBits = StopBits;

            // If the settings are rejected, the handle is closed and Opened stays false.
            if (!SetCommState(hComm, ref dcb))
            {
                Close();
                return false;
            }
            Opened = true;
            return true;
        }

        public bool Close()
        {
            // Close resets hComm, so Read, Write and Close after it see a closed port.
            if (hComm != INVALID_HANDLE_VALUE)
            {
                CloseHandle(hComm);
                hComm = INVALID_HANDLE_VALUE;
                Opened = false;
                return true;
            }
            return false;
        }

        public byte[] Read(int NumBytes)
        {
            var ReadBuff = new Byte[NumBytes];
            if (hComm != INVALID_HANDLE_VALUE)
            {
                var ovlpd = new OVERLAPPED();
                int BytesRead = 0;
                // The return value of ReadFile is not checked. On failure BytesRead stays 0, and
                // an empty array is returned.
                ReadFile(hComm, ReadBuff, NumBytes, ref BytesRead, ref ovlpd);
                var ReadBytes = new Byte[BytesRead];
                // The result is trimmed to the bytes actually read, so its Length is the byte
                // count. After a timeout it may be shorter than NumBytes, or empty.
                Array.Copy(ReadBuff, 0, ReadBytes, 0, BytesRead);
                return ReadBytes;
            }
            return new byte[] { };
        }

        public bool ClearPortData()
        {
            // Discards what waits in the driver's input and output buffers.
            return hComm != INVALID_HANDLE_VALUE && PurgeComm(hComm, PURGE_TXCLEAR | PURGE_RXCLEAR);
        }

        public int Write(Byte[] WriteBytes)
        {
            if (hComm != INVALID_HANDLE_VALUE)
            {
                var ovlpd = new OVERLAPPED();
                int BytesWritten = 0;
                // Returns the count the driver reports. This may be less than WriteBytes.Length if
                // the write fails or is cut short.
                WriteFile(hComm, WriteBytes, WriteBytes.Length, ref BytesWritten, ref ovlpd);
                return BytesWritten;
            }
            return 0;
        }
    }
}
