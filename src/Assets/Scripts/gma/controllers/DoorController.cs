/*
 * Shows and plays the lock on a world door. Awake reads from ProfileData whether world
 * m_worldNumber is blocked and hides the lock group when it is not. unlockDoor runs a timed open
 * animation that ends in endUnlock, which clears the flag and saves the world as unblocked.
 */
using UnityEngine;
using System.Collections;

public class DoorController : MonoBehaviour {
    public GameObject   m_fullLockParent;
    public GameObject   m_lockClose;
    public GameObject   m_lockOpen;
    public GameObject   m_lockOpenFx;
    public int          m_unlockCoins;
    public int          m_worldNumber;
    public TextMesh     coinText;
    public TextMesh     coinTextShadow;

    private bool m_isLocked;

	// Use this for initialization
	void Awake () {
        // Without a lock group, m_isLocked keeps its default of false and the coin labels are left
        // unset.
        if (m_fullLockParent != null) {
            m_isLocked = ProfileData.instance.m_levelBlocked[m_worldNumber, 0];
            
            coinText.text = ""+m_unlockCoins;
            coinTextShadow.text = "" + m_unlockCoins;

            if (!m_isLocked) {
                m_fullLockParent.SetActive(false);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}

    public bool canUnlock() { 
        return ProfileData.instance.m_totalCoins >= m_unlockCoins;
    }

    public bool isLocked() {
        return m_isLocked;
    }

    public void unlockDoor() {
        StartCoroutine("delayUnlock");
    }

    public IEnumerator delayUnlock() {
        yield return new WaitForSeconds(.5f);
        m_lockClose.SetActive(false);
        m_lockOpen.SetActive(true);
        m_lockOpenFx.SetActive(true);

        // endUnlock fires about 1.5 s after unlockDoor (0.5 s wait, 0.5 s delay, 0.5 s fade), so
        // isLocked stays true for that whole span.
        iTween.FadeTo(m_fullLockParent, iTween.Hash("alpha", 0f, "time", 0.5f, "delay", .5f, "oncomplete", "endUnlock", "oncompletetarget", gameObject));

    }

    private void endUnlock() { 
        m_isLocked = false;
        ProfileData.instance.setLevelUnblocked(m_worldNumber, 0);
        m_fullLockParent.SetActive(false);
    }
}
