// Stand-in for Windows' Microsoft.Deployment.WindowsInstaller (the msi.dll wrapper) on this
// Linux/Mono host: the P/Invoke declarations for libmsi (libmsi.so.0), the GLib/GIO calls needed
// to free its objects and read its streams, and the path mapping that CabInfo shares.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>
    /// Native calls into libmsi, GObject and GIO. Strings go in and out as UTF-8.
    /// </summary>
    internal static class NativeMethods
    {
        private const string LibMsi = "libmsi.so.0";
        private const string LibGLib = "libglib-2.0.so.0";
        private const string LibGObject = "libgobject-2.0.so.0";
        private const string LibGio = "libgio-2.0.so.0";

        internal const uint DbFlagsReadOnly = 1 << 0;
        internal const uint DbFlagsTransact = 1 << 2;
        internal const uint ColInfoNames = 0;
        internal const uint ColInfoTypes = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct GError
        {
            public uint Domain;
            public int Code;
            public IntPtr Message;
        }

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_database_new(byte[] path, uint flags, byte[] persist, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern bool libmsi_database_commit(IntPtr db, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_database_get_primary_keys(IntPtr db, byte[] table, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_query_new(IntPtr db, byte[] query, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern bool libmsi_query_execute(IntPtr query, IntPtr record, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_query_fetch(IntPtr query, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern bool libmsi_query_close(IntPtr query, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_query_get_column_info(IntPtr query, uint info, ref IntPtr error);

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_record_new(uint count);

        [DllImport(LibMsi)]
        internal static extern uint libmsi_record_get_field_count(IntPtr record);

        [DllImport(LibMsi)]
        internal static extern bool libmsi_record_is_null(IntPtr record, uint field);

        [DllImport(LibMsi)]
        internal static extern bool libmsi_record_set_int(IntPtr record, uint field, int value);

        [DllImport(LibMsi)]
        internal static extern int libmsi_record_get_int(IntPtr record, uint field);

        [DllImport(LibMsi)]
        internal static extern bool libmsi_record_set_string(IntPtr record, uint field, byte[] value);

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_record_get_string(IntPtr record, uint field);

        [DllImport(LibMsi)]
        internal static extern bool libmsi_record_load_stream(IntPtr record, uint field, byte[] fileName);

        [DllImport(LibMsi)]
        internal static extern IntPtr libmsi_record_get_stream(IntPtr record, uint field);

        [DllImport(LibGLib)]
        internal static extern void g_free(IntPtr memory);

        [DllImport(LibGLib)]
        internal static extern void g_error_free(IntPtr error);

        [DllImport(LibGObject)]
        internal static extern void g_object_unref(IntPtr obj);

        [DllImport(LibGio)]
        private static extern IntPtr g_input_stream_read(IntPtr stream, byte[] buffer, UIntPtr count, IntPtr cancellable, ref IntPtr error);

        [DllImport(LibGio)]
        private static extern bool g_input_stream_close(IntPtr stream, IntPtr cancellable, ref IntPtr error);

        /// <summary>
        /// A string as a NUL-terminated UTF-8 byte array, or null for null.
        /// </summary>
        internal static byte[] Utf8(string value)
        {
            return value == null ? null : Encoding.UTF8.GetBytes(value + "\0");
        }

        /// <summary>
        /// Reads a NUL-terminated UTF-8 string; IntPtr.Zero gives null.
        /// </summary>
        internal static string FromUtf8(IntPtr text)
        {
            if (text == IntPtr.Zero)
            {
                return null;
            }

            int length = 0;
            while (Marshal.ReadByte(text, length) != 0)
            {
                length++;
            }

            byte[] bytes = new byte[length];
            Marshal.Copy(text, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Reads and frees a string that libmsi handed over; IntPtr.Zero gives null.
        /// </summary>
        internal static string TakeString(IntPtr text)
        {
            string value = FromUtf8(text);
            if (text != IntPtr.Zero)
            {
                g_free(text);
            }
            return value;
        }

        /// <summary>
        /// Throws an InstallerException when a call failed: "what: message (libmsi error code)"
        /// with the GError's message and code (the GError is freed), or "what failed" when libmsi
        /// gave no GError.
        /// </summary>
        internal static void Check(bool ok, IntPtr error, string what)
        {
            if (error != IntPtr.Zero)
            {
                GError details = (GError)Marshal.PtrToStructure(error, typeof(GError));
                string message = FromUtf8(details.Message);
                g_error_free(error);
                throw new InstallerException(string.Format("{0}: {1} (libmsi error {2})", what, message, details.Code));
            }

            if (!ok)
            {
                throw new InstallerException(what + " failed");
            }
        }

        /// <summary>
        /// Reads a GInputStream to its end into memory, then closes and frees it.
        /// </summary>
        internal static MemoryStream ReadAll(IntPtr stream)
        {
            MemoryStream memory = new MemoryStream();
            byte[] buffer = new byte[81920];

            try
            {
                while (true)
                {
                    IntPtr error = IntPtr.Zero;
                    long read = (long)g_input_stream_read(stream, buffer, new UIntPtr((uint)buffer.Length), IntPtr.Zero, ref error);
                    Check(read >= 0, error, "Reading the stream");
                    if (read == 0)
                    {
                        break;
                    }
                    memory.Write(buffer, 0, (int)read);
                }

                IntPtr closeError = IntPtr.Zero;
                bool closed = g_input_stream_close(stream, IntPtr.Zero, ref closeError);
                Check(closed, closeError, "Closing the stream");
            }
            finally
            {
                g_object_unref(stream);
            }

            memory.Position = 0;
            return memory;
        }

        /// <summary>
        /// The Linux path for a path the callers may write Windows style (".\lic.cab"). Mono's
        /// FileInfo.FullName maps only some backslashes even under MONO_IOMAP=all, and native code
        /// sees no mapping at all, so the remaining ones become slashes.
        /// </summary>
        internal static string NativePath(string path)
        {
            return new FileInfo(path).FullName.Replace('\\', '/');
        }
    }
}
