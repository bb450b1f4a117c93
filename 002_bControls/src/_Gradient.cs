/*
 * Fills a rectangle with a two-colour linear gradient through the native GradientFill call. It
 * builds one vertex at the rectangle's top-left with the start colour and one at its bottom-right
 * with the end colour, and joins them with a single rectangle mesh. The device context is borrowed
 * from the Graphics for the call and released before the native result is returned. When
 * _iListInner.cPPC is set, the coredll.dll import is used, and the Msimg32.dll import is used
 * otherwise or if coredll.dll cannot be loaded.
 */
using System;
using System.Drawing;

namespace bControls
{
    public sealed class _Gradient
    {
        public enum _FillDirection
        {
            /// <summary>
            /// The values are the native mode constants, so the enum can be cast straight to the
            /// dwMode argument.
            /// </summary>
            LeftToRight = _Win32Helper.GRADIENT_FILL_RECT_H,
            TopToBottom = _Win32Helper.GRADIENT_FILL_RECT_V
        }


        public static bool Fill(Graphics gr, Rectangle rc,
                                    Color startColor, Color endColor,
                                                _FillDirection fillDir)
        {
            _Win32Helper._TRIVERTEX[] aTriVertex = new _Win32Helper._TRIVERTEX[2];

            // Only X is clamped at 0, while Y, Right and Bottom pass through unchanged: for rc
            // (-5, 0, 20, 10) the vertices are (0, 0) and (15, 10).
            aTriVertex[0] = new _Win32Helper._TRIVERTEX(Math.Max(0, rc.X), rc.Y, startColor);
            aTriVertex[1] = new _Win32Helper._TRIVERTEX(rc.Right, rc.Bottom, endColor);

            // Indices 0 and 1 select the two vertices above as upper-left and lower-right.
            _Win32Helper._GRADIENT_RECT[] gRect = new _Win32Helper._GRADIENT_RECT[] { new _Win32Helper._GRADIENT_RECT(0, 1) };

            IntPtr hdc = gr.GetHdc();
            bool bSuccess = false;
            try
            {
                if (_iListInner.cPPC)
                {
                    bSuccess = _Win32Helper.GradientFill(hdc, aTriVertex,
                            (uint)aTriVertex.Length, gRect, (uint)gRect.Length,
                                                        (uint)fillDir);
                }
                else
                {
                    bSuccess = _Win32Helper.GradientFillDesk(hdc, aTriVertex,
                        (uint)aTriVertex.Length, gRect, (uint)gRect.Length,
                                                    (uint)fillDir);
                }

                
            }
            catch (DllNotFoundException)
            {
                // The same arguments go to the Msimg32.dll import when coredll.dll is not present.
                bSuccess = _Win32Helper.GradientFillDesk(hdc, aTriVertex,
                        (uint)aTriVertex.Length, gRect, (uint)gRect.Length,
                                                    (uint)fillDir);
            }
            gr.ReleaseHdc(hdc);
            return bSuccess;
        }


    }
}
