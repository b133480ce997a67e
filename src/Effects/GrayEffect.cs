/*
 * Pixel shader effect that loads a compiled shader from the assembly's resources and feeds it the
 * element's rendered image plus one numeric Factor.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Beetle.Sl.EditorControl.Effects
{
    /// <summary>
    /// 灰度效果器
    /// </summary>
    public class GrayEffect
        : ShaderEffect
    {
        /// <summary>
        /// Sampler register 0 receives the brush the effect renders from, normally the element
        /// itself.
        /// </summary>
        public static DependencyProperty InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(GrayEffect), 0);

        /// <summary>
        /// Factor goes to shader constant register 0 and starts at 0.0; the callback copies each
        /// new value to the shader.
        /// </summary>
        public static DependencyProperty FactorProperty = DependencyProperty.Register("Factor", typeof(double), typeof(GrayEffect), new PropertyMetadata(0.0, ShaderEffect.PixelShaderConstantCallback(0)));
        /// <summary>
        /// 初始化 <see cref="GrayEffect" />类的新实例
        /// </summary>
        public GrayEffect()
        {
            this.PixelShader = new PixelShader()
            {
                UriSource = new Uri("/Beetle.Sl.EditorControl;component/Effects/Source/Gray.ps", UriKind.Relative),

            };
            // Pushes the starting values so the shader has them before any property is set.
            this.UpdateShaderValue(InputProperty);
            this.UpdateShaderValue(FactorProperty);
        }

        public virtual Brush Input
        {
            get
            {
                return (Brush)GetValue(InputProperty);
            }
            set
            {
                SetValue(InputProperty, value);
            }
        }

        public virtual double Factor
        {
            get
            {
                return (double)GetValue(FactorProperty);
            }
            set
            {
                SetValue(FactorProperty, value);
            }
        }
    }
}
