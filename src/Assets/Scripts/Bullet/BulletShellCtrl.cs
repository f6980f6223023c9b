/*
 * Animates one ejected shell casing. BulletShellFactory launches it through SetRunningDir, then
 * Update moves it with a decaying sideways speed plus gravity while spinning it, and hands it back
 * to the factory's pool once the timer set at launch ends.
 */
using UnityEngine;
public class BulletShellCtrl : MonoBehaviour
{
	public BulletShellType bulletShellType;
    private BulletShellFactory bulletFactory;
    private float HorSpeed;
    private float VerSpeed; 
    private FlexibleTimeRegulator timeRegulator = new FlexibleTimeRegulator();
    private float HorMaxSpeed = 3f;
    private float HorMinSpeed = 1f;
    private Vector3 HorDir = Vector3.zero;
    private float horDcc = 0.5f;
    private Vector3 VerDir = new Vector3(0,-1,0);
    private Quaternion rotation = Quaternion.identity;
    private float rotateSpeed = 1000f;
    private Vector3 rotateEuler = Vector3.zero;

	// Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;
        pos += HorDir * HorSpeed * Time.deltaTime;
        pos += VerDir * VerSpeed * Time.deltaTime;
        transform.position = pos;

        HorSpeed = Mathf.Max(0, HorSpeed - horDcc * Time.deltaTime);
        // Gravity adds 9.8 per second along VerDir (down), gradually overtaking the upward part of
        // HorDir that gives the shell its initial lift.
        VerSpeed = Mathf.Max(0, VerSpeed + 9.8f * Time.deltaTime);
        transform.rotation = transform.rotation * Quaternion.Euler(rotateEuler * rotateSpeed * Time.deltaTime);
        if (timeRegulator.IsTimeEnd())
        {
            bulletFactory.Recycle(this);
        }
    }

    public void SetRunningDir(BulletShellFactory _bulletFactory, Vector3 starPos, Vector3 Dir)
    {
        bulletFactory = _bulletFactory;
        timeRegulator.ResetPeriodTime(3f);
        transform.position = starPos;
        HorSpeed = UnityEngine.Random.Range(HorMinSpeed, HorMaxSpeed);
        // Replaces the caller's y with 0.2–0.4 before normalising, so the throw tilts upward; a
        // zero heading becomes straight up.
        Dir.y = UnityEngine.Random.Range(0.2f, 0.4f);
        HorDir = Dir.normalized;

        // 现在的值是不规律的，需要设置
        VerSpeed = 0;
        VerDir = new Vector3(0, -1, 0);

        rotateEuler = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
    }
}
