/*
 * Declares P/Invoke bindings for the Win32 GradientFill call in two libraries, coredll.dll and
 * Msimg32.dll, with identical signatures. It also declares the vertex and rectangle-mesh
 * structures the call consumes, laid out sequentially to match the native layout. Vertex colour
 * channels are widened from 8 to 16 bits, because the native vertex format uses 16-bit channels.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace bControls
{
    public sealed class _Win32Helper
    {
   
        /// <summary>
        /// These are the native mode values, 0 for a horizontal rectangle fill and 1 for a vertical
        /// one.
        /// </summary>
        public const int GRADIENT_FILL_RECT_H = 0;
        public const int GRADIENT_FILL_RECT_V = 1;

        [DllImport("coredll.dll", EntryPoint = "GradientFill", SetLastError=true)]
        public static extern bool GradientFill(IntPtr hdc, _TRIVERTEX[] pVertex,
                                            uint dwNumVertex, _GRADIENT_RECT[] pMesh,
                                                        uint dwNumMesh, uint dwMode);

        [DllImport("Msimg32.dll", EntryPoint = "GradientFill", SetLastError = true)]
        public static extern bool GradientFillDesk(
                        IntPtr hdc, _TRIVERTEX[] pVertex,
                        uint dwNumVertex, _GRADIENT_RECT[] pMesh,
                                    uint dwNumMesh, uint dwMode);

        [StructLayout(LayoutKind.Sequential)]
        public struct _TRIVERTEX
        {
            public int x;
            public int y;
            public ushort Red;
            public ushort Green;
            public ushort Blue;
            public ushort Alpha;

            /// <summary>
            /// Color channels are bytes and widen implicitly to the ushort overload.
            /// </summary>
            public _TRIVERTEX(int x, int y, Color color)
                : this(x, y,
                    color.R, color.G, color.B, color.A)
            {
            }

            public _TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
            {
                this.x = x;
                this.y = y;
                // The byte moves into the high byte of the 16-bit channel, so 255 becomes 0xFF00
                // and 0x80 becomes 0x8000. The cast is needed because the shift yields an int.
                this.Red = (ushort)(red << 8);
                this.Green = (ushort)(green << 8);
                this.Blue = (ushort)(blue << 8);
                this.Alpha = (ushort)(alpha << 8);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct _GRADIENT_RECT
        {
            /// <summary>
            /// Both fields are indices into the vertex array passed alongside this mesh.
            /// </summary>
            public uint UpperLeft;
            public uint LowerRight;

            public _GRADIENT_RECT(uint ul, uint lr)
            {
                UpperLeft = ul;
                LowerRight = lr;
            }
        }
    }
}
