/*
 * A panel that holds a Production and can draw horizontal colored bars over its frame. It declares
 * no active area, and its input, status, canvas and update hooks are empty. When loaded, OnInit
 * creates a white masked batch and one four-vertex quad buffer per bar. PrepareVertices computes
 * the frame corners in scene and world space, and DrawBar uses the transformed top-left world
 * corner as the origin for each bar's band.
 */
using System;
using BrokenGalaxy.Gameplay;
using Duality;
using Duality.Components;
using Duality.Components.Renderers;
using Duality.Drawing;
using Duality.Input;
using Duality.Resources;
using SnowyPeak.Duality.Plugin.Frozen.Core;
using SnowyPeak.Duality.Plugin.Frozen.UI;
using SnowyPeak.Duality.Plugin.Frozen.UI.Widgets;

namespace BrokenGalaxy.Components
{
	public class ProductionWidget : Panel
	{
		[DontSerialize]
		private Production _production;
		[DontSerialize]
		private BatchInfo _bi;
		[DontSerialize]
		private VertexC1P3[] _shipsBar;
		[DontSerialize]
		private VertexC1P3[] _minesBar;
		[DontSerialize]
		private VertexC1P3[] _techBar;
		[DontSerialize]
		private VertexC1P3[] _moneyBar;


		public ProductionWidget() : base()
		{
			// ActiveArea.None means the widget declares no hit area of its own.
			ActiveArea = ActiveArea.None;
		}

		internal void SetProduction( Production inProduction )
		{
			_production = inProduction;
		}

		protected override void OnInit(Component.InitContext inContext)
		{
			if( inContext == InitContext.Loaded )
			{
				// This setup only runs for the Loaded context. A white texture drawn with the Mask
				// technique leaves each vertex color to decide the bar's color.
				_bi = new BatchInfo( DrawTechnique.Mask, ColorRgba.White, Texture.White );
				_shipsBar = new VertexC1P3[4];
				_minesBar = new VertexC1P3[4];
				_techBar = new VertexC1P3[4];
				_moneyBar = new VertexC1P3[4];
				for( int i = 0; i < 4; ++i )
				{
					_shipsBar[i] = default(VertexC1P3);
					_techBar[i] = default(VertexC1P3);
					_minesBar[i] = default(VertexC1P3);
					_moneyBar[i] = default(VertexC1P3);
				}
			}
		}

		/// <summary>
		/// Fills one quad, inWidth wide, spanning inDeltaY·inIndex to inDeltaY·(inIndex+1) below
		/// _points[0]'s world position, then submits it. For example, inDeltaY 10 and inIndex 2
		/// give a band from 20 to 30. Vertices run top-left, top-right, bottom-right, bottom-left.
		/// This relies on PrepareVertices having set _points[0] and on OnInit having created _bi.
		/// </summary>
		private void DrawBar( IDrawDevice inDevice, VertexC1P3[] inVertices, float inWidth, int inIndex, float inDeltaY, ColorRgba inColor )
		{
			inVertices[0].Color = inColor;
			inVertices[0].Pos = _points[0].WorldCoords + new Vector3( 0.0f, inDeltaY * inIndex, 0.0f );
			inVertices[1].Color = inColor;
			inVertices[1].Pos = _points[0].WorldCoords + new Vector3( inWidth, inDeltaY * inIndex, 0.0f );
			inVertices[2].Color = inColor;
			inVertices[2].Pos = _points[0].WorldCoords + new Vector3( inWidth, inDeltaY * (inIndex + 1), 0.0f );
			inVertices[3].Color = inColor;
			inVertices[3].Pos = _points[0].WorldCoords + new Vector3( 0.0f, inDeltaY * (inIndex + 1), 0.0f );
			inDevice.AddVertices( _bi, VertexMode.Quads, inVertices );
		}


		protected override void DrawCanvas(Canvas inCanvas)
		{
			
		}

		public override void KeyDown(KeyboardKeyEventArgs e, WidgetController.ModifierKeys k)
		{
			
		}

		public override void KeyUp(KeyboardKeyEventArgs e, WidgetController.ModifierKeys k)
		{
			
		}

		public override void MouseDown(MouseButtonEventArgs e)
		{
			
		}

		public override void MouseEnter()
		{
			
		}

		public override void MouseLeave()
		{
			
		}

		public override void MouseMove(MouseMoveEventArgs e)
		{
			
		}

		public override void MouseUp(MouseButtonEventArgs e)
		{
			
		}

		public override void MouseWheel(MouseWheelEventArgs e)
		{
			
		}

		protected override void OnStatusChange()
		{
			
		}

		protected override void OnUpdate(float inSecondsPast)
		{
			
		}

		protected override void PrepareVertices(IDrawDevice inDevice)
		{
			// Scene coordinates use the device's preprocessed position and scale, while world
			// coordinates use the raw transform position and scale; both use the object's angle.
			Vector3 currPosition = GameObj.Transform.Pos;
			float currScale = 1.0f;

	        inDevice.PreprocessCoords(
	            ref currPosition, 
	            ref currScale);

	        Vector2 currXDot, currYDot;
	        MathF.GetTransformDotVec(GameObj.Transform.Angle, currScale, out currXDot, out currYDot);
	        Vector2 currParentXDot, currParentYDot;
	        MathF.GetTransformDotVec(GameObj.Transform.Angle, GameObj.Transform.Scale, out currParentXDot, out currParentYDot);

	        // The corner bounds come from the panel rect scaled by the transform scale on both
	        // axes.
	        Rect rect = Rect.Scaled( GameObj.Transform.Scale, GameObj.Transform.Scale);
			Vector2 leftUp = rect.TopLeft;
        	Vector2 rightDown = rect.BottomRight;


			// outer frame
			_points[0].SceneCoords.X = leftUp.X;
			_points[0].SceneCoords.Y = leftUp.Y;

			_points[1].SceneCoords.X = rightDown.X;
			_points[1].SceneCoords.Y = leftUp.Y;
			
			_points[2].SceneCoords.X = leftUp.X;
			_points[2].SceneCoords.Y = rightDown.Y;
			
			_points[3].SceneCoords.X = rightDown.X;
			_points[3].SceneCoords.Y = rightDown.Y;

			// Every entry of _points, not just the four corners set above, gets Z zeroed and both
			// transforms applied.
			for (int i = 0; i < _points.Length; ++i)
	        {
				_points[i].SceneCoords.Z = 0.0f;
				_points[i].WorldCoords = _points[i].SceneCoords;
				MathF.TransformDotVec(ref _points[i].SceneCoords, ref currXDot, ref currYDot);
				MathF.TransformDotVec(ref _points[i].WorldCoords, ref currParentXDot, ref currParentYDot);
	            _points[i].SceneCoords += currPosition;
	            _points[i].WorldCoords += GameObj.Transform.Pos;
			}
			// After transforming, the corners move to indices 0, 3, 12 and 15 (top-left,
			// top-right, bottom-left, bottom-right). Index 3 must be copied into 15 before index 1
			// overwrites it, so this order must be kept.
			_points[15] = _points[3];
			_points[12] = _points[2];
			_points[3] = _points[1];
		}
	}
}
