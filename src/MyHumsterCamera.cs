/*
 * Each frame the camera follows the active hamster along x, keeps its local x between 0 and
 * cameraMaxposition, then shifts two optional background layers against its movement for parallax.
 * oldposX carries last frame's local x so that movement can be measured.
 */
using UnityEngine;

public class MyHumsterCamera : MonoBehaviour
{

    [SerializeField]
    GameObject myHumster;
    [SerializeField]
    GameObject HurdleHumster;
    [SerializeField]
    GameObject HurdleHumsterBody;
    [SerializeField]
    GameObject BackGround2;
    [SerializeField]
    GameObject BackGround3;
    float oldposX;
    float moveX;
    public float cameraMaxposition;

    void Update()
    {
        if (HurdleHumster.activeSelf == true)
        {
            transform.position = new Vector3(HurdleHumsterBody.transform.position.x + 0.375f, transform.position.y, 0); // 카메라 위치가 조금 어색해서 다른걸로 대체
        }
        else
        {
            transform.position = new Vector3(myHumster.transform.position.x, transform.position.y, 0);
        }

        if (transform.localPosition.x < 0)//카메라 최소 조건
        {
            // This replaces the whole local position, so local y and z also become 0.
            transform.localPosition = Vector3.zero;
        }
        if (transform.localPosition.x > cameraMaxposition)//카메라 최대 조건
        {
            transform.localPosition = Vector3.right * cameraMaxposition;
        }

        // E.g. a 2-unit move right shifts BackGround2 1 left and BackGround3 0.4 left.
        float moveX = this.transform.localPosition.x - oldposX;
        if (BackGround2 != null)
            BackGround2.transform.localPosition += Vector3.left * moveX * 0.5f;//카메라의 위치에서 하이퍼 조금만 빼줌
        if (BackGround3 != null)
            BackGround3.transform.localPosition += Vector3.left * moveX * 0.2f;
        //옛날 위치가 지금 위치가 아니라는 것이 이동했다는것
        oldposX = this.transform.localPosition.x;
    }
}
