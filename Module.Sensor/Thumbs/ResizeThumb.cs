/*
 * Lets the user resize a control placed on a Canvas by dragging a thumb whose DataContext is that
 * control; the thumb's own alignments choose which edges move. Top and left drags shift the
 * control's Canvas position as they resize it, so the opposite edge stays put. Bottom and right
 * drags change only the size, and a step is skipped when the result would be 100 or 300 pixels or
 * less. When a drag ends, the mediator is told that tile heights have changed.
 */
using System;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows;

namespace Module.Sensor.Thumbs
{
    /// <summary>
    /// 调整大小
    /// </summary>
    public class ResizeThumb : Thumb
    {
        public ResizeThumb()
        {
            DragDelta += new DragDeltaEventHandler(ResizeThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler((_, __) =>
            {
                SensorMediator.Instance.TileViewHeightChange();
            });
        }

        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Control control = this.DataContext as Control;
            if (control != null)
            {
                switch (VerticalAlignment)
                {
                    case VerticalAlignment.Bottom:
                        // VerticalChange is positive downward, so heightChange is negative when
                        // growing: dragging down by 20 gives -20 and Height rises by 20. The Min
                        // caps shrinking at ActualHeight minus MinHeight.
                        var heightChange = Math.Min(-e.VerticalChange, control.ActualHeight - control.MinHeight);
                        //小于100时只拖动不改变大小
                        if (!(control.Height - heightChange <= 100))
                        {
                            control.Height -= heightChange;
                        }
                        break;

                    case VerticalAlignment.Top:
                        // Moving Top by the same amount that Height loses keeps the bottom edge
                        // fixed.
                        heightChange = Math.Min(e.VerticalChange, control.ActualHeight - control.MinHeight);
                        Canvas.SetTop(control, Canvas.GetTop(control) + heightChange);
                        control.Height -= heightChange;
                        break;
                    default:
                        break;
                }

                switch (HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        var widthChange = Math.Min(e.HorizontalChange, control.ActualWidth - control.MinWidth);
                        Canvas.SetLeft(control, Canvas.GetLeft(control) + widthChange);
                        control.Width -= widthChange;
                        break;

                    case HorizontalAlignment.Right:
                        widthChange = Math.Min(-e.HorizontalChange, control.ActualWidth - control.MinWidth);
                        //小于300时只拖动不改变大小
                        if (!(control.Width - widthChange <= 300))
                        {
                            control.Width -= widthChange;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Marks the drag as handled so it does not bubble to parent elements.
            e.Handled = true;
        }
    }
}
