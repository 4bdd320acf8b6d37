/*
 * Draws a horizontal yellow bar for Value within Minimum..Maximum on a dark blue background. When
 * the value falls sharply, it briefly shows a fading ghost bar at the old value. The Value setter
 * records the old value, resets the ghost color and starts a 14-step countdown. The 60 ms timer
 * moves that color toward the background on each step, and OnPaint draws the ghost only while the
 * countdown is running and the value has dropped.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MyTools
{
	public class UserProgressBar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Stays 0 until a caller sets it; while it equals Minimum, OnPaint draws only the
		/// background.
		/// </summary>
		public int Maximum;
		public int Minimum = 0;
		int m_Value = 0;
		/// <summary>
		/// -1 means no earlier value has been set yet.
		/// </summary>
		int m_lastValue = -1;
		/// <summary>
		/// Remaining fade steps, each one 60 ms timer tick long.
		/// </summary>
		int m_cnt = 0;
		Color m_Dimm = new Color();
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		public UserProgressBar()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// 正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer1.Enabled = true;
			this.timer1.Interval = 60;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.Name = "UserProgressBar";
			this.Size = new System.Drawing.Size(163, 87);

		}
		#endregion


		public int Value
		{
			set
			{
				if(value != m_Value)
				{
					this.m_Dimm = Color.LightYellow;
					this.m_lastValue = m_Value;
					this.m_Value = value;
		
					float ftemp = Math.Abs(m_lastValue - m_Value);
	
					// The fade restarts only if the change is more than 3% of the new value, not
					// of the range. For example, 50 to 40 differs by 10, which exceeds 1.2, so it
					// fades; 1000 to 1010 differs by 10, which is under 30.3, so it does not.
					if(ftemp > ((float)m_Value / 100 * 3))
						m_cnt = 14;
					this.Invalidate();
				}
			}
			get 
			{
				return m_Value;
			}
		}

		protected override void OnPaint (PaintEventArgs pe)
		{
			pe.Graphics.FillRectangle(
				Brushes.DarkBlue,
				ClientRectangle);
			if (m_Value < Minimum) m_Value = Minimum;
			if (m_Value > Maximum) m_Value = Maximum;
			// Stops before dividing by a zero-width range.
			if (Maximum == Minimum) return;

			
			// The ghost bar is drawn only after a decrease, so the yellow bar drawn next leaves
			// its tail visible.
			if (m_lastValue != -1 && m_lastValue > m_Value && m_cnt != 0)
			{
				float pct = (float)(m_lastValue - Minimum) /
					(float)(Maximum - Minimum);

				int new_wid = (int) ((ClientRectangle.Width - 4) * pct);
				using (SolidBrush dimm = new SolidBrush(this.m_Dimm))
					pe.Graphics.FillRectangle(
						dimm,
						new Rectangle (2, 2, new_wid, ClientRectangle.Height - 4));
			}
			
			float pct2 = (float)(m_Value - Minimum) /
					(float)(Maximum - Minimum);

			// The bar is inset by 2 pixels on each side. With a width of 240 and a value of 75 of
			// 100, it is 236 * 0.75 = 177 pixels wide.
			int new_wid2 = (int) ((ClientRectangle.Width - 4) * pct2);
			pe.Graphics.FillRectangle(
				Brushes.Yellow,
				new Rectangle (2, 2, new_wid2, ClientRectangle.Height - 4));
		}

		/// <summary>
		/// OnPaint fills the whole client area itself, so the base background fill is skipped.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(m_cnt != 0)
			{
				m_cnt--;
				byte r = this.m_Dimm.R;
				byte g = this.m_Dimm.G;
				byte b = this.m_Dimm.B;	
			
				byte dr = Color.DarkBlue.R;
				byte dg = Color.DarkBlue.G;
				byte db = Color.DarkBlue.B;

				float deltaR = (float)dr - r;
				float deltaG = (float)dg - g;
				float deltaB = (float)db - b;
	
				// Each tick moves a channel by the remaining gap to DarkBlue divided by the ticks
				// still left, this one included.
				deltaR = deltaR / (m_cnt + 1);
				// On the last step m_cnt is 0, so the divisor is 1 and the whole remaining gap is
				// applied.
				deltaG = deltaG / (m_cnt + 1);
				deltaB = deltaB / (m_cnt + 1);
			
				r += (byte)deltaR;
				g += (byte)deltaG;
				b += (byte)deltaB;
			
				this.m_Dimm = Color.FromArgb(r, g, b);

				this.Invalidate();
			}
		}
	}
}
