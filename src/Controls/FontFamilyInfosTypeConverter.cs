/*
 * Converts a font list between a string of "name:description" pairs joined by commas and an array
 * of FontFamilyInfo, so the Editor's FontFamilyNames property can be set from a text value. The
 * string parser builds the array. ConvertTo either hands an array request back to ConvertFrom or
 * joins an array's names and descriptions into the same text form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace Beetle.Sl.EditorControl.Controls
{
    /// <summary>
    /// 转换器
    /// </summary>
    public class FontFamilyInfosTypeConverter : TypeConverter
    {
        /// <summary>
        /// 源类型能转为目标类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            // A null source type is rejected with ArgumentNullException instead of being answered
            // with false.
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            // Besides strings, any type assignable to FontFamilyInfo[] is accepted; ConvertFrom
            // returns such values unchanged.
            return (sourceType == typeof(string)) || typeof(FontFamilyInfo[]).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// 目标类型可以转换
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string)) || (destinationType == typeof(FontFamilyInfo[]));
        }

        /// <summary>
        /// 从源类型转换为目标类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string src = value as String;
            List<FontFamilyInfo> fonts = null;
            // A null value also lands here, fails the array cast and gets NotSupportedException.
            if (src == null)
            {
                FontFamilyInfo[] acceptableValues = value as FontFamilyInfo[];
                if (acceptableValues == null)
                {
                    throw new NotSupportedException(string.Format("not support {0}", value));
                }
                return acceptableValues;
            }
            // An empty string gives null rather than an empty array.
            if (String.IsNullOrEmpty(src))
                return null;
            string[] fontTexts = src.Split(
                new char[] { ',' });
            fonts = new List<FontFamilyInfo>();
            for (int i = 0; i < fontTexts.Length; i++)
            {
                // Entries are not trimmed, so "A:x, B:y" gives a second name of " B".
                string[] nv = fontTexts[i].Split(
                    new char[] { ':' });
                // Only entries with exactly one colon are kept. For "A:Alpha,B:Beta,C:x:y,D" the
                // result holds A and B, because "C:x:y" splits into three parts and "D" into one.
                if (nv.Length == 2)
                    fonts.Add(new FontFamilyInfo() { Name = nv[0], Description = nv[1], Visibility= Visibility.Collapsed });
            }
            return fonts.ToArray();
        }

        /// <summary>
        /// 从目标类型转换为目标类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(FontFamilyInfo[]))
                return ConvertFrom(context, culture, value);
            FontFamilyInfo[] fonts = value as FontFamilyInfo[];
            if (fonts != null)
            {
                string[] fontTexts = new string[fonts.Length];
                for(int i=0;i<fonts.Length;i++ )
                {
                    // Names or descriptions that contain ',' or ':' will not parse back into the
                    // same entries.
                    fontTexts[i] = fonts[i].Name+":"+fonts[i].Description;
                }
                return string.Join(",", fontTexts);
              
            }
            // Values that are not FontFamilyInfo arrays, null included, become an empty string.
            return string.Empty;
        }
    }
}
