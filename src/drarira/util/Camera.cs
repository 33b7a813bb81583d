/*
 * Holds a camera pose and turns it into XNA view and projection matrices. The pose is a position,
 * a look direction, an up vector and a view angle. The constructor stores a home pose, copies it
 * into the current pose with home() and builds both matrices. After that, zoom, the roll methods,
 * walk and move change only the current pose, so update() or one of the single update methods must
 * be called before the matrices show the change.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace drarira.util
{
	/// <summary>
	/// カメラクラス
	/// </summary>
	public class Camera
	{

		//初期ビュー
		public Vector3 homeCameraPos;
		public Vector3 homeCameraDest;
		public Vector3 homeCameraUp;
		public float homeAngle;

		//射影行列クリップ
		public float homeNear;
		public float homeFar;

		//射影行列決定のために必要な画面縦横
		public float screenWidth;
		public float screenHeight;

		//現在のビュー
		public Vector3 cameraPos;
		/// <summary>
		/// This is a direction from cameraPos, not a point; the point looked at is cameraPos +
		/// cameraDest.
		/// </summary>
		public Vector3 cameraDest;
		public Vector3 cameraUp;
		public float angle;

		//カメラのビュー行列
		public Matrix view = Matrix.Identity;

		//カメラの射影行列
		public Matrix projection = Matrix.Identity;

		//平行投影モードかどうか
		public bool isOrthographic;

		//コンストラクタ
		public Camera(Vector3 pos, Vector3 dest, Vector3 cameraUp, float angle, float screenWidth, float screenHeight, float near, float far, bool isOrthographic)
		{

			homeCameraPos = pos;
			homeCameraDest = dest;
			// Up is normalized once here and the rotations keep its length, so it stays a unit
			// axis for the axis-angle rotations below.
			homeCameraUp = Vector3.Normalize(cameraUp);
			homeAngle = angle;
			homeNear = near;
			homeFar = far;
			this.screenWidth = screenWidth;
			this.screenHeight = screenHeight;
			this.isOrthographic = isOrthographic;

			// home() must run first, since updateProjection reads angle and updateView reads the
			// current pose.
			home();

			updateProjection();

			updateView();

		}

		public void home()
		{

			cameraPos = homeCameraPos;
			cameraDest = homeCameraDest;
			cameraUp = homeCameraUp;
			angle = homeAngle;

		}

		public void update()
		{

			updateView();

			updateProjection();

		}

		public void updateProjection()
		{

			if (isOrthographic == false)
			{

				projection = Matrix.CreatePerspectiveFieldOfView(angle, screenWidth / screenHeight, homeNear, homeFar);

			}
			else
			{

				// Orthographic size scales with the angle relative to 45 degrees: at PiOver4 the
				// view volume is screenWidth by screenHeight, and at PiOver2 it is twice that.
				float rate = angle / (MathHelper.PiOver4);	//角度/45°

				projection = Matrix.CreateOrthographic(screenWidth * rate, screenHeight * rate, homeNear, homeFar);
			}



		}

		//ビュー更新
		public void updateView()
		{

			KeyboardState ks = Keyboard.GetState();


			view = Matrix.CreateLookAt(cameraPos, cameraPos + cameraDest, cameraUp);

		}

		//アングルの増減
		public void zoom(float a)
		{

			// Keeps angle inside (0, π), the range CreatePerspectiveFieldOfView accepts. Only the
			// bound in the direction of change is checked, e.g. 3.0 + 0.5 becomes 3.1414926535.
			// The projection is not rebuilt here.
			angle += a;

			if (a > 0)
			{
				if (angle >= Math.PI)
				{
					angle = 3.1415926535f - 0.0001f;
				}
			}
			else
			{
				if (angle <= 0)
				{
					angle = 0.0001f;
				}
			}
		}

		//付け足し回転
		public void rollCamera(float yaw, float pitch, float roll)
		{
			Quaternion temp;
			//まずyaw回転
			temp = Quaternion.CreateFromAxisAngle(cameraUp, yaw);
			// Each step rotates both direction and up, so the frame stays consistent and the next
			// step uses the axes the previous one produced.
			cameraDest = Vector3.Transform(cameraDest, temp);
			cameraUp = Vector3.Transform(cameraUp, temp);

			//upベクトルに垂直な軸を求めて（外積！）それを中心に回転
			//ゆえにupベクトルと軸は正規直交となるのです。
			temp = Quaternion.CreateFromAxisAngle(cameraUp, -(float)Math.PI / 2f);
			// Turning the look direction −90° about up gives a sideways axis, which is used as the
			// pitch axis.
			Vector3 vAxis = Vector3.Normalize(Vector3.Transform(cameraDest, temp));

			temp = Quaternion.CreateFromAxisAngle(vAxis, pitch);
			cameraDest = Vector3.Transform(cameraDest, temp);
			cameraUp = Vector3.Transform(cameraUp, temp);

			//最後にdestベクトルを軸に回転
			temp = Quaternion.CreateFromAxisAngle(Vector3.Normalize(cameraDest), roll);
			cameraDest = Vector3.Transform(cameraDest, temp);
			cameraUp = Vector3.Transform(cameraUp, temp);
		}

		public void rollCameraAroundTarget(float yaw, float pitch, float roll)
		{
			Quaternion temp;
			Vector3 target;

			//まずyaw回転
			temp = Quaternion.CreateFromAxisAngle(cameraUp, yaw);

			// Pivots around the point looked at: with target = pos + dest, the new position is
			// target − R(dest) and the new direction is R(dest), so the target stays fixed.
			target = cameraPos + cameraDest;
			cameraPos += Vector3.Transform(-cameraDest, temp) + cameraDest;
			cameraDest = target - cameraPos;

			cameraUp = Vector3.Transform(cameraUp, temp);

			//upベクトルに垂直な軸を求めて（外積！）それを中心に回転
			//ゆえにupベクトルと軸は正規直交となるのです。
			temp = Quaternion.CreateFromAxisAngle(cameraUp, -(float)Math.PI / 2f);
			Vector3 vAxis = Vector3.Normalize(Vector3.Transform(cameraDest, temp));

			temp = Quaternion.CreateFromAxisAngle(vAxis, pitch);

			target = cameraPos + cameraDest;
			cameraPos += Vector3.Transform(-cameraDest, temp) + cameraDest;
			cameraDest = target - cameraPos;

			cameraUp = Vector3.Transform(cameraUp, temp);


			//最後にdestベクトルを軸に回転
			temp = Quaternion.CreateFromAxisAngle(Vector3.Normalize(cameraDest), roll);

			target = cameraPos + cameraDest;
			cameraPos += Vector3.Transform(-cameraDest, temp) + cameraDest;
			cameraDest = target - cameraPos;
			cameraUp = Vector3.Transform(cameraUp, temp);
		}

		/// <summary>
		/// Same pivot about the point looked at as rollCameraAroundTarget, but it turns about the
		/// fixed world Y, X and Z axes instead of the camera's own axes.
		/// </summary>
		public void rollCameraAroundOrigin(float yaw, float pitch, float roll)
		{
			Quaternion temp;
			Vector3 target;

			//まずyaw回転
			temp = Quaternion.CreateFromAxisAngle(new Vector3(0f, 1f, 0f), yaw);
			target = cameraPos + cameraDest;
			cameraPos += Vector3.Transform(-cameraDest, temp) + cameraDest;
			cameraDest = target - cameraPos;
			cameraUp = Vector3.Transform(cameraUp, temp);

			temp = Quaternion.CreateFromAxisAngle(new Vector3(1f, 0f, 0f), pitch);

			target = cameraPos + cameraDest;
			cameraPos += Vector3.Transform(-cameraDest, temp) + cameraDest;
			cameraDest = target - cameraPos;

			cameraUp = Vector3.Transform(cameraUp, temp);


			//最後にz軸を中心に回転
			temp = Quaternion.CreateFromAxisAngle(new Vector3(0f, 0f, 1f), roll);

			target = cameraPos + cameraDest;
			cameraPos += Vector3.Transform(-cameraDest, temp) + cameraDest;
			cameraDest = target - cameraPos;
			cameraUp = Vector3.Transform(cameraUp, temp);
		}

		//移動する(走る、匍匐、飛ぶ)
		public void walk(float x, float y, float z)
		{

			//cameraDestを単位化
			Vector3 nCamDest = Vector3.Normalize(cameraDest);
			//走る
			cameraPos += nCamDest * z;

			//匍匐
			cameraPos += (-cameraUp * y);

			//upベクトルにそった軸回りにまわす
			Matrix temp = Matrix.CreateFromAxisAngle(cameraUp, -(float)Math.PI / 2);
			// x strafes along the look direction turned −90° about up. Above it, z moves along the
			// unit look direction and a positive y moves along −up.
			cameraPos += Vector3.Transform(nCamDest, temp) * x;
			return;

		}

		//座標を足す
		public void move(float x, float y, float z)
		{
			// Shifts along the world axes, whatever the orientation.
			cameraPos.X += x;
			cameraPos.Y += y;
			cameraPos.Z += z;
		}

	}
}
