using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.VisualEditorPlugin
{
	/// <summary>
	/// The panel that holds the key renderers: it draws the magnetic grid and the selection
	/// rectangle, and takes the focus when it or one of its keys is pressed, so that arrow keys
	/// and Delete reach its KeyDown and KeyUp.
	/// </summary>
	public class VisualEditorMiddlePanel : Panel
	{
		// Selection rectangle, in panel pixels; VisualEditor writes them while the mouse moves.
		public int _rectanglePosX;
		public int _rectanglePosY;
		public int _rectangleWidth;
		public int _rectangleHeight;

		private int _squareGridSize = 20;

		public VisualEditorMiddlePanel()
		{
			this.DoubleBuffered = true;
			this.SetStyle(ControlStyles.Selectable, true);
			this.TabStop = true;
			this.Dock = DockStyle.Fill;
			this.BackColor = Color.White;
		}

		/// <summary>
		/// Gets or sets the space between two lines of the grid, in pixels.
		/// </summary>
		public int SquareGridSize
		{
			get { return _squareGridSize; }
			set { _squareGridSize = value; Invalidate(); }
		}

		public void SetRectangle(int x, int y, int width, int height)
		{
			_rectanglePosX = x;
			_rectanglePosY = y;
			_rectangleWidth = width;
			_rectangleHeight = height;
			Invalidate();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.MouseDown += new MouseEventHandler(OnChildMouseDown);
		}

		void OnChildMouseDown(object sender, MouseEventArgs e)
		{
			Focus();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Pen gridPen = new Pen(Color.Gainsboro))
			{
				for (int x = _squareGridSize; x < Width; x += _squareGridSize)
				{
					e.Graphics.DrawLine(gridPen, x, 0, x, Height);
				}
				for (int y = _squareGridSize; y < Height; y += _squareGridSize)
				{
					e.Graphics.DrawLine(gridPen, 0, y, Width, y);
				}
			}
			if (_rectangleWidth > 0 && _rectangleHeight > 0)
			{
				using (Pen rectanglePen = new Pen(Color.Blue))
				{
					rectanglePen.DashStyle = DashStyle.Dash;
					e.Graphics.DrawRectangle(rectanglePen, _rectanglePosX, _rectanglePosY, _rectangleWidth, _rectangleHeight);
				}
			}
		}
	}
}
