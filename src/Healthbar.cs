/*
 * Keeps its own health counter, separate from AvatarSetup.HP, and disconnects from Photon when the
 * counter drops below zero. The text still shows AvatarSetup.HP.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Healthbar : MonoBehaviour
{

    public Text HPB;
    public Slider healthbar;
    public int currentHealth;
    public AvatarSetup AS;
    bool ded;
    // Start is called before the first frame update
    void Start()
    {
        AS = GetComponent<AvatarSetup>();
        currentHealth = 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (healthbar != null)
        {
            healthbar.maxValue = 100;
            healthbar.value = currentHealth;

            HPB.text = AS.HP.ToString();
            // The check is strictly below zero. From 100, ten Space presses reach 0 and the client
            // stays connected; the eleventh press gives -10 and disconnects.
            if (currentHealth < 0)
            {
                ded = true;
                PhotonNetwork.Disconnect();
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                currentHealth -= 10;
            }
        }
        
    }
    public void Oof(int ad)
    {
        Debug.Log("oog");
        currentHealth -= ad;
    }
}
