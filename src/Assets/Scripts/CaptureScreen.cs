/*
 * Captures the screen or a camera's output into a Texture2D, and some variants also save it as a
 * JPG file. Each public capture method starts a coroutine on this component. The coroutine waits
 * for the end of the frame, reads the given pixel rect, and one frame later passes the texture and
 * file path to the callback. The rect helpers build a rect for the whole screen or for an NGUI
 * widget tree. Awake must set the static instance_ before GetInstance is used.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CaptureScreen : MonoBehaviour {

	//截屏的临时存储路径
	public static string ScreenshotFile = "Screenshot.jpg";


	//保存引用的全局句柄
	public static CaptureScreen instance_;

	/// <summary>
	/// filePath is string.Empty for the variants that do not save a file.
	/// </summary>
	public delegate void CaptureScreenDelegate(Texture2D texture,string filePath);
	// Use this for initialization
	void Awake () {
		// The most recently awakened instance becomes the global one, and GetInstance returns null
		// until some Awake has run.
		instance_ = this;
	}

	public static CaptureScreen GetInstance() {
		return instance_;
	}

	/*
		这是对整个屏幕进行截图的函数
	 */
	public static Rect MakeRectForAllScreen() {

		return new Rect(0, 0, Screen.width, Screen.height);
	}


	/*
		对一个物体进行截图
	 */
	public static Rect MakeRectForGameObject (GameObject obj) {
		//调用NGUI的方法来计算物体的包围盒
		Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(obj.transform);
		// Bounds come in the object's local UI units, and AdjustScreen.result scales them to
		// screen pixels. Adding half the screen size moves the centred origin to the bottom-left
		// pixel origin. Example: on a 1280x720 screen with result 1, min (-100,-50) and size
		// (200,100) give the rect (540,310,200,100).
		Vector3 size = bd.size * AdjustScreen.result;
		Vector3 offset = bd.min * AdjustScreen.result + new Vector3(Screen.width / 2 ,  Screen.height / 2, 0);
		Rect rect = new Rect(offset.x, offset.y, size.x, size.y);
		return rect;
	}


	/*
		截图保存到机器上，并且返回路径
	 */
	public void CaptureScreenshotToFile(Rect rect , CaptureScreenDelegate func) {

		StartCoroutine(TextureWayToFile(rect ,  func));
	}

	private IEnumerator TextureWayToFile(Rect rect ,  CaptureScreenDelegate func) {


		// ReadPixels needs the frame to be fully rendered, so reading waits until the end of the
		// frame.
		yield return new WaitForEndOfFrame();

	
		//获取截屏图片
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24,false);
		screenShot.ReadPixels(rect , 0 , 0);
		screenShot.Apply();

		byte[] bytes = screenShot.EncodeToJPG();
		string filename = HTUtility.GetWritablePath(ScreenshotFile);

		System.IO.File.WriteAllBytes(filename, bytes);

		// The callback runs one frame after the file is written.
		yield return 1;

		if(func != null) {
			func(screenShot , filename);
		}

	}

	//通过摄像机来进行截屏
	//截图保存到机器上，并且返回路径
	public void CaptureCameraToFile(Camera camera, Rect rect , CaptureScreenDelegate func) {
		
		StartCoroutine(CameraWayToFile(camera,rect , func));
	}
	
	private IEnumerator CameraWayToFile(Camera camera , Rect rect ,  CaptureScreenDelegate func) {

		yield return new WaitForEndOfFrame();


		//将摄像头输出与纹理进行绑定
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
		camera.targetTexture = rt;

		//执行摄像机渲染
		camera.Render();

		//激话摄像机产生的纹理
		RenderTexture.active = rt;

		//获取被摄像机捕获的纹理
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24,false);
		screenShot.ReadPixels(rect , 0 , 0);
		screenShot.Apply();

		//释放    摄像机与纹理的绑定
		camera.targetTexture = null;
		RenderTexture.active = null;
		GameObject.Destroy(rt);


		//保存图片
		byte[] bytes = screenShot.EncodeToJPG();
		string filename = HTUtility.GetWritablePath(ScreenshotFile);
		
		System.IO.File.WriteAllBytes(filename, bytes);

		Debug.Log(string.Format("一张截图位于: {0}", filename));

		yield return 1;
		
		if(func != null) {
			func(screenShot , filename);
		}


	}



	/*
		单纯的截图
	 */
	public void CaptureTexture(Rect rect ,  CaptureScreenDelegate func) {
		StartCoroutine(TextureWay(rect , func));
	}

	private IEnumerator TextureWay(Rect rect , CaptureScreenDelegate func) {


		yield return new WaitForEndOfFrame();
		
		//获取截屏图片
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24,false);
		screenShot.ReadPixels(rect , 0 , 0);
		screenShot.Apply();

	
		yield return 1;
		
		if(func != null) {
			// No file is written here, so the path passed on is empty.
			func(screenShot , string.Empty);
		}
		
	}

	/*
		单纯的截图2
	 */
	public void CaptureCamera(Camera camera , Rect rect ,  CaptureScreenDelegate func) {

		StartCoroutine(CameraWay(camera , rect , func));
	}
	
	private IEnumerator CameraWay(Camera camera, Rect rect , CaptureScreenDelegate func) {
		
		yield return new WaitForEndOfFrame();
		
		
		//将摄像头输出与纹理进行绑定
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
		camera.targetTexture = rt;
		
		//执行摄像机渲染
		camera.Render();
		
		//激话摄像机产生的纹理
		RenderTexture.active = rt;
		
		//获取被摄像机捕获的纹理
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24,false);
		screenShot.ReadPixels(rect , 0 , 0);
		screenShot.Apply();
		
		//释放    摄像机与纹理的绑定
		camera.targetTexture = null;
		RenderTexture.active = null;
		GameObject.Destroy(rt);

		yield return 1;
		
		if(func != null) {
			func(screenShot , string.Empty);
		}

	}
}
