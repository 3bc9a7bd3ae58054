/*
 * Lets a TextBlock with text trimming show its tooltip only when its text is actually cut off. A
 * class handler for every TextBlock's ToolTipOpening event, even one already handled, measures the
 * full text width and cancels the tooltip when the text fits. The read-only attached IsTextTrimmed
 * value, false by default, serves only as a fallback while layout is not valid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ManagedCommon;

namespace QBExpenseTracker.View
{
    internal class TextBlockService
    {
        /// <summary>
        /// Read-only attached property: only code holding this key, through SetIsTextTrimmed, can
        /// change it.
        /// </summary>
        public static readonly DependencyPropertyKey IsTextTrimmedKey =
         DependencyProperty.RegisterAttachedReadOnly(
                                             "IsTextTrimmed",
                                             typeof(Boolean),
                                             typeof(TextBlockService),
                                             new PropertyMetadata(false)
                                             );

        public static readonly DependencyProperty IsTextTrimmedProperty
        = IsTextTrimmedKey.DependencyProperty;

        static TextBlockService()
        { 
            // The static constructor runs when the type is first used, so the handler is in place
            // only after something touches TextBlockService. Passing true makes it run even when
            // another handler has already marked the event handled.
            EventManager.RegisterClassHandler(
                            typeof(TextBlock),
                            FrameworkElement.ToolTipOpeningEvent,
                            new ToolTipEventHandler(TextBlock_ToolTipOpening),
                            true
                            );
        }

        [AttachedPropertyBrowsableForType(typeof(TextBlock))]
        public static Boolean GetIsTextTrimmed(TextBlock target)
        {
            return (Boolean)target.GetValue(IsTextTrimmedProperty);
        }

        // Cancel the tooltip in case the text is not cut off
        public static void TextBlock_ToolTipOpening(
                                                    object sender,
                                                    ToolTipEventArgs e
                                                    )
        {
            TextBlock target = sender as TextBlock;

            // TextBlocks without trimming keep their normal tooltip; setting Handled to true stops
            // the tooltip from opening.
            if (target != null && target.TextTrimming != TextTrimming.None)
            {
                e.Handled = !CalculateIsTextTrimmed(target);
            }
        }

        public static void SetIsTextTrimmed(TextBlock target, Boolean value)
        {
            target.SetValue(IsTextTrimmedKey, value);
        }

        private static Boolean CalculateIsTextTrimmed(TextBlock textBlock)
        {
            // Before a valid arrange pass ActualWidth cannot be relied on, so the stored value is
            // returned, which is false unless SetIsTextTrimmed changed it.
            if (!textBlock.IsArrangeValid)
            {
                return GetIsTextTrimmed(textBlock);
            }

            Typeface typeface = new Typeface(
                textBlock.FontFamily,
                textBlock.FontStyle,
                textBlock.FontWeight,
                textBlock.FontStretch
                );

            // FormattedText is used to measure the whole width of the text held up by TextBlock container
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Measures the text as one unwrapped line in the TextBlock's own font, size and flow
            // direction.
            FormattedText formattedText = new FormattedText(
                                               textBlock.Text,
                                               culture,
                                               textBlock.FlowDirection,
                                               typeface,
                                               textBlock.FontSize,
                                               textBlock.Foreground
                                               );

            // For example, text measuring 180 units in a block 120 wide returns true and the
            // tooltip opens; at 100 units it returns false and the tooltip is cancelled.
            return (formattedText.Width > textBlock.ActualWidth);
        }
    }
}
