using UnityEngine;

public class EffectBillBoard : MonoBehaviour 
{
    public int
        _mainFrameCount,    //format [0]
        _mainFrameColCount, //format [1]
        _mainFrameRowCount; //format [2]

    public bool
        _startOnBoard,      //format [4]
        _loop,              //format [5]
        _useMainFrame = true;
        
    public float _existTime;//시작 포함, 끝까지 존재하는 시간 (total)

    public Effect.Data.MaterialSpriteFrame MainFrame;
    public Effect.Data.MaterialSpriteFrame[] SubFrames;

    [HideInInspector]
    public GameObject cameraObject;     // 빌보드 계산을 위한 카메라
    [HideInInspector]
    public float totalFrameTime;    //이 시간을 넘기면 이펙트 종료
    [HideInInspector]
    public bool bStop;  //true면 다음 프레임으로 넘어가지 않음

    protected float currentTime;       // 계속 더해짐
    protected float currentPassedTime; // 다음 프레임으로 넘어갈때까지 누적된 시간
    protected int currentFrameCount;   // 현재 재생 중인 프레임 번호

    protected Renderer mainRenderer;
    protected float MainbasicPlayTime;  //메인프레임만 사용할때
    protected float[] SubsbasicPlayTime;//메인프레임+서브프레임 사용할때
    protected Color m_BaseColor;


    //애니메이션 시간 정보가 1프레임당이 아니라 총 프레임시간임으로 맞추어 줌
    public void ResetSpeed( float fTime) //이펙트 연출시간
    {
        float total = 0.0f;
        float gg = 0.0f;
        fTime *= 60; //초단위로 넘겨받음으로 60 곱해줌...

        if (_useMainFrame)
        {
            total = MainbasicPlayTime * _mainFrameCount;
            gg = fTime / total;
            totalFrameTime = fTime;
            MainFrame.m_fDislayTime = MainbasicPlayTime * gg;
        }
        else
        {
            foreach (float s in SubsbasicPlayTime)
            {
                total += s;
            }
            gg = fTime / total;
            totalFrameTime = fTime;
            for (int i = 0; i < SubFrames.Length; i++)
            {
                SubFrames[i].m_fDislayTime = SubsbasicPlayTime[i] * gg;
            }
        }
    }

    /// <summary>
    /// Restores the display times captured in Building. It scales back from the base values, so
    /// repeated ResetSpeed(fTime) calls do not compound.
    /// </summary>
    public void ResetSpeed() //기본값으로 되돌림
    {
        if (_useMainFrame)
        {
            totalFrameTime = MainbasicPlayTime * _mainFrameCount;   //하나의 프레임당 시간 * 프레임 수로 총 이펙트 시간을 계산함
            MainFrame.m_fDislayTime = MainbasicPlayTime;
        }
        else
        {
            totalFrameTime = 0.0f;
            foreach (float s in SubsbasicPlayTime)
            {
                totalFrameTime += s;	
            }
            for (int i = 0; i < SubFrames.Length; i++)
            {
                SubFrames[i].m_fDislayTime = SubsbasicPlayTime[i];
            }
        }
    }

    /// <summary>
    /// Setting enabled to false does not stop this method. Later steps read enabled to skip work,
    /// and only the row-count check returns early.
    /// </summary>
    private void Building()
    {
        int index = 0;          // Max Material ID
        float totalTime = 0.0f; // Total Frame Time
        bool cEq = true;        // UVs Handler SetTextureScale
                
        cameraObject = Camera.main.gameObject;
        mainRenderer = transform.GetComponent<Renderer>();
        
        currentTime = 0;
        currentPassedTime = 0;
        currentFrameCount = 0;
        
        if (mainRenderer == null)  {
            enabled = false;
        }
        
        if (_useMainFrame && _mainFrameCount == 0) {
            enabled = false;
        }
        else if (!_useMainFrame && SubFrames.Length == 0)	{
            enabled = false;
        }

        // Setting Play Time
        if (_useMainFrame && _mainFrameCount >= 1) {                
            MainbasicPlayTime = MainFrame.m_fDislayTime;    // 메인프레임만 사용할때
        }
        else {
            SubsbasicPlayTime = new float[SubFrames.Length];    // 메인프레임과 서브프레임 사용할때
        }
        
        // if (Billboard don't use) DisAble Any Effect
        if (_mainFrameRowCount <= 1) {
            enabled = false;
            return;
        }

        if (_mainFrameColCount <= 1) {
            _mainFrameColCount = 1;
        }

        Effect.Data.MaterialSpriteFrame _emisterSpriteFrame;   

        float main_width_p = 1.0f;
        float main_height_p = 1.0f;
        // The row count divides the width and the column count divides the height. For example, 4
        // rows and 2 columns give a cell width of 0.25 and a height of 0.5.
        float width = main_width_p / _mainFrameRowCount;
        float height = main_height_p / _mainFrameColCount;

        // Culcurate Setting Info(SubFrame)
        for( int i=0;i< SubFrames.Length;i++) 
        {
            // 메인프레임을 사용하면 서브프레임은 체크하지 않음
            if (enabled == false || _useMainFrame == true) { 
                break;
            }

            if (SubFrames[i].m_nMaterialListID < 0) {
                enabled = false;
            }

            //서브 메터리얼 개수를 확인하기위해 서브프레임 정보를 전부 체크한다. 
            if(SubFrames[i].m_nMaterialListID > index) {
                index = SubFrames[i].m_nMaterialListID;
            }

            // 프레임 재생 시간
            SubsbasicPlayTime[i] = SubFrames[i].m_fDislayTime;  
            totalTime += SubsbasicPlayTime[i];

        } // for SubFrames
        
        // Culcurate Setting Info(mainFrame)
        if (_useMainFrame){
            totalTime = MainFrame.m_fDislayTime * _mainFrameCount;  // 연출을 위해서 설정한 재생 시간(전체 프레임 재생시간)
            // A main frame with no UV size falls back to one grid cell derived from the row and
            // column counts.
            if (MainFrame.m_uvs.height == 0.0f || MainFrame.m_uvs.width == 0.0f){
                //메인프레임 UV값을 설정하지 않으면 프레임 RowCount와 ColCount로 설정될 수 있도록..
                MainFrame.m_uvs.height = height;    
                MainFrame.m_uvs.width = width;      
            }
        }
        
        if (!_useMainFrame && index > mainRenderer.materials.Length) {// 메인프레임과 서브프레임 사용시 
            enabled = false;
        }
        
        // A non-positive _existTime is replaced by the summed frame time. An explicit value leaves
        // totalFrameTime unchanged.
        if (_existTime <= 0.0f) {
            totalFrameTime = totalTime;
            _existTime = totalFrameTime;
        }	
        
        if (_useMainFrame) {
            _emisterSpriteFrame = MainFrame;
        }
        else {
            _emisterSpriteFrame = SubFrames[currentFrameCount];
        }

        if (_emisterSpriteFrame == null) {
            enabled = false;
        }
        
        if (enabled) {
            // The offset is moved down by one cell height, so the cell starts below m_uvs.y.
            Vector2 offset = new Vector2(_emisterSpriteFrame.m_uvs.x, _emisterSpriteFrame.m_uvs.y - _emisterSpriteFrame.m_uvs.height);
            Vector2 size;
            
            // When the width or height is zero, the scale is left as it is and only the offset is
            // applied.
            if (_emisterSpriteFrame.m_uvs.width == 0.0f || _emisterSpriteFrame.m_uvs.height == 0.0f) {
                cEq = false;
                size = new Vector2(0, 0);
            }
            else {
                cEq = true;
                size = new Vector2(_emisterSpriteFrame.m_uvs.width, _emisterSpriteFrame.m_uvs.height);
            }

            mainRenderer.materials[_emisterSpriteFrame.m_nMaterialListID].SetTextureOffset("_MainTex", offset);

            if (cEq == true) {
                mainRenderer.materials[_emisterSpriteFrame.m_nMaterialListID].SetTextureScale("_MainTex", size);
            }

            // Color
            if (mainRenderer.materials[_emisterSpriteFrame.m_nMaterialListID].HasProperty("_TintColor")) {
                m_BaseColor = mainRenderer.materials[_emisterSpriteFrame.m_nMaterialListID].GetColor("_TintColor");
            }
            else if (mainRenderer.materials[_emisterSpriteFrame.m_nMaterialListID].HasProperty("_Color")) {
                m_BaseColor = mainRenderer.materials[_emisterSpriteFrame.m_nMaterialListID].GetColor("_Color");
            }
            else {
                m_BaseColor = Color.white;
            }
        }
    }

    void Awake()
    {
        Building(); 
    }

    // Use this for initialization
    void Start () {

		
		// Renderers using this shader are moved onto the PostEffect layer.
		if(GetComponent<Renderer>().material.shader.name == "TELRELIN/Water")
			gameObject.layer = LayerMask.NameToLayer("PostEffect");;
    }

    void Update()
    {
        bool change = false;
        float curPassedTime = 0.0f;

	//tick을 계산해서 평균 60 expro		
        currentTime = (Time.deltaTime * 60) + currentTime;
        curPassedTime = currentTime - currentPassedTime;
        
        Material _emisterMaterial;
        Effect.Data.MaterialSpriteFrame _emisterSpriteFrame;
        
        if (_useMainFrame) {
            _emisterSpriteFrame = MainFrame;
        }
        else {
            if (currentFrameCount >= SubFrames.Length) {
                Destroy(gameObject);
                return;
            }
            _emisterSpriteFrame = SubFrames[currentFrameCount];
        }
        
        if (_emisterSpriteFrame != null) {
            _emisterMaterial = mainRenderer.materials[_emisterSpriteFrame.m_nMaterialListID];
        }
        else {
            Destroy(gameObject);
            return;
        }

        // StopingBug(bStop)
        if (!bStop && curPassedTime >= _emisterSpriteFrame.m_fDislayTime) {
            // 현재 프레임의 재생 시간보다 실제 재생된 시간이 크다면 다음 프레임으로
            currentPassedTime += curPassedTime;
            change = true;
        }

        // This check runs before the frame swap, so an update that finds the index past the end
        // destroys the object instead of drawing.
        if (!_loop) { // loop가 아니면 마지막 프레임까지 재생 되면 오브젝트 제거
            if (_useMainFrame ?  // m_mainFrameCount가 아닌 m_mainFrameRowCount, m_mainFrameColCount로 변경할 수도 있음
                currentFrameCount > (_mainFrameCount - 1) : currentFrameCount > SubFrames.Length) {
                Destroy(gameObject);
                return;
            }
        }

        Vector2 offset;
        Vector2 size;
        int curCa = 0;
        int curRa = 0;
        bool cEq = true;
        
        // The row count acts as the number of cells per line. For example, frame 5 with 4 rows
        // gives column 1 and line 1, so the offset is x + w and y - 2h.
        curCa = currentFrameCount % _mainFrameRowCount;
        curRa = currentFrameCount / _mainFrameRowCount;
        
        /*********************** 프레임 전환 시점에 uv 값 움직임*************************/
        if (change) {
            if (_useMainFrame) {
                offset = new Vector2(_emisterSpriteFrame.m_uvs.x + _emisterSpriteFrame.m_uvs.width * curCa,
                    _emisterSpriteFrame.m_uvs.y - _emisterSpriteFrame.m_uvs.height * (curRa + 1));
            }
            else {
                offset = new Vector2(_emisterSpriteFrame.m_uvs.x, _emisterSpriteFrame.m_uvs.y - _emisterSpriteFrame.m_uvs.height);
            }

            if (_emisterSpriteFrame.m_uvs.width == 0.0f || _emisterSpriteFrame.m_uvs.height == 0.0f) { 
                cEq = false;    // 몇몇 Effect scale 이 0으로 셋될수가 있음
                size = new Vector2(0, 0);
            }
            else {
                size = new Vector2(_emisterSpriteFrame.m_uvs.width, _emisterSpriteFrame.m_uvs.height);
            }
            
            _emisterMaterial.SetTextureOffset("_MainTex", offset);

            if (cEq) {
                _emisterMaterial.SetTextureScale("_MainTex", size);
            }

            // The UV set above is for the index before this increment.
            currentFrameCount++;

            if (_loop)
            {
                // In the main-frame case, the loop resets once the index reaches count.
                if(_useMainFrame ? currentFrameCount >= _mainFrameCount:currentFrameCount >= SubFrames.Length)
                {
                    currentTime = 0.0f;
                    currentPassedTime = 0.0f;
                    currentFrameCount = 0;
                }
            }
        }
    }
}
