/*
 * Drives one scoreboard row: SetRanking binds a player descriptor and places the row at once,
 * while UpdateRanking changes the rank, refreshes sprite and text, and slides the row to its new
 * slot with a coroutine. Ranks 1 to 5 are stacked 37.5 units apart; every lower rank is parked at
 * the sixth slot position.
 */
using System.Collections;
using Planes.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Planes.UI
{
    public class ScoreboardSlotController : MonoBehaviour
    {
        /// <summary>
        /// Vertical step between rows; rank r from 1 to 5 sits at (r−1)·-37.5.
        /// </summary>
        private const float offsetY = -37.5f;
        private const int maxLengthUsername = 24;
        private const float speedMovement = 5;

        [SerializeField] Sprite[] backgrounds;

        [SerializeField] private Image background;
        [SerializeField] private Text usernameInfo;
        [SerializeField] private Text rankInfo;
        [SerializeField] private Text levelInfo;

        [HideInInspector] public PlayerDescriptor PlayerDescriptor;

        private int lastRank;
        private int currentRank;
        private string username;

        private void Update()
        {
        }


        public void SetRanking(PlayerDescriptor playerDescriptor, int rank)
        {
            PlayerDescriptor = playerDescriptor;
            lastRank = rank;
            currentRank = rank;
            // The username is copied once here, so later renames do not reach the row.
            username = PlayerDescriptor.playerData.Username;


            // The first placement is immediate, with no slide.
            transform.localPosition = GetPositionToMoveTo();

            UpdateSpriteBackground();
            UpdateInfo();
        }

        public void UpdateSpriteBackground()
        {
            // Ranks 1–3 use backgrounds 0–2 and every other rank uses index 3, so the array needs
            // at least four sprites.
            if (currentRank >= 1 && currentRank <= 3)
            {
                background.sprite = backgrounds[currentRank - 1];
            }
            else
            {
                background.sprite = backgrounds[3];
            }
        }

        public void UpdateRanking(int newRank)
        {
            lastRank = currentRank;
            currentRank = newRank;

            UpdateSpriteBackground();
            UpdateInfo();

            // A changed rank restarts the slide, stopping any slide already running.
            if (currentRank != lastRank)
            {
                //The bot moved but it is not visible in the Scoreboard
                if (PlayerDescriptor.isBot && currentRank > 5) return;

                //The bot moved and it should be visible in the Scoreboard
                StopAllCoroutines();
                StartCoroutine(MoveSlot());
            }
        }

        private void UpdateInfo()
        {
            rankInfo.text = currentRank.ToString();
            usernameInfo.text = username;
        }

        public void PlayFadeAwayAnimation()
        {
        }

        public void SelfDestroy()
        {
            // Deactivates and stops coroutines before Destroy, which takes effect only at the end
            // of the frame.
            gameObject.SetActive(false);
            StopAllCoroutines();
            Destroy(gameObject);
        }

        private Vector3 GetPositionToMoveTo()
        {
            // Rank 3 gives -75; every rank above 5 maps to -187.5, one slot below rank 5.
            float y = currentRank <= 5 ? (currentRank - 1) * offsetY : -187.5f;
            return new Vector3(0, y, 0);
        }

        private IEnumerator MoveSlot()
        {
            Vector3 targetY = GetPositionToMoveTo();

            // Lerp by deltaTime·5 closes part of the gap each frame; once within 0.2 units the row
            // snaps to the target.
            while (Vector3.Distance(transform.localPosition, targetY) > .2f)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetY, Time.deltaTime * speedMovement);

                yield return null;
            }

            transform.localPosition = targetY;
        }
    }
}
