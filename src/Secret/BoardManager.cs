/*
 * Runs a word-search board as a Unity UI drag handler. Start sizes the grid from the game mode and
 * difficulty, fills it through WordPlaceModule, and lays out one letter per cell plus nine listed
 * words. A press on the board claims a single pointer. Each drag step snaps the pointer to one of
 * eight directions and reads the letters along that line, while a colored capsule follows it. On
 * release the letters are checked, forward or reversed, against the words not yet found. A found
 * word leaves its capsule on the board and refills its list slot with an unlisted word, and the
 * final find stops the clock and opens the completion popup through the scene controller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace Secret
{
    /// <summary>
    /// Grid cells are 66 canvas units square with a 17-unit margin. Rows (GridPosition.X) grow
    /// upward in y and columns (GridPosition.Y) grow rightward in x, and every conversion between
    /// points and cells below uses that layout.
    /// </summary>
    public class BoardManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Letter cell prefab; InitializeBoard instantiates one per board cell and reads its Text
        /// component.
        /// </summary>
        public Transform prefab_for_letter;
        /// <summary>
        /// Cap sprite for both ends of each capsule; the far-end instance is turned 180 degrees.
        /// </summary>
        public Transform halfCircle;
        /// <summary>
        /// Bar stretched between the two caps of a capsule; its width follows the selection length.
        /// </summary>
        public Transform line;
        /// <summary>
        /// Label showing GameData.hintCount, refreshed by Start, ShowHint and HintUpdate.
        /// </summary>
        public GameObject m_textHintCount;

        // Colors for highlighting
        readonly Color[] m_colors = new Color[]
        {
            new Color(0.941f, 0.314f, 0.314f),
            new Color(1.0f, 0.667f, 0.0f),
            new Color(0.667f, 0.235f, 0.941f),
            new Color(0.51f, 0.745f, 0.118f),
            new Color(0.078f, 0.549f, 0.784f)
        };
        
        /// <summary>
        /// Label that shows the letters being dragged; it is written only when the board has fewer
        /// than 12 rows.
        /// </summary>
        private Transform m_text_for_selectedWord;
        /// <summary>
        /// Floating text that rises and fades after each found word; PlayUpAnimation moves it back
        /// to (380, 370) when done.
        /// </summary>
        private Transform m_uptext;
        /// <summary>
        /// Holds the list slots; children 0 to 8 are read by index, so it needs at least nine Text
        /// children.
        /// </summary>
        private Transform m_panel_for_words;
        /// <summary>
        /// Scene controller, looked up in Start after the board is built; its AudioSource plays
        /// every board sound.
        /// </summary>
        private GameSceneController controller;

        /// <summary>
        /// Capsule on the board for the current drag. A new press overwrites these references
        /// without destroying the old objects, so each found word's capsule stays on the board; a
        /// wrong guess destroys them in RemoveWord.
        /// </summary>
        private Transform m_half1;
        private Transform m_half2;
        private Transform m_line0;

        /// <summary>
        /// Larger capsule drawn around the label; InitHighlight destroys the previous one before
        /// building a new one.
        /// </summary>
        private Transform m_half01;
        private Transform m_half02;
        private Transform m_line00;
        /// <summary>
        /// Hint marker under HighlightPanel, visible while m_isHinting is true.
        /// </summary>
        private Transform m_hintObj;
        private Transform m_hintBtn;
        /// <summary>
        /// While true, ShowHint refuses a second hint; RemoveWord clears it.
        /// </summary>
        bool m_isHinting;

        /// <summary>
        /// Index into m_colors for the next capsule and floating text; advanced and wrapped to 0
        /// after each correct find.
        /// </summary>
        int m_colorIndex;
        /// <summary>
        /// Count of found words; compared with the total word count to detect completion and used
        /// to pick the correct-guess sound.
        /// </summary>
        int m_correctNum;

        // pieces of board
        int[][] m_board;
        /// <summary>
        /// Pointer that owns the current drag, or -1000 when none; other pointers are ignored until
        /// it is released.
        /// </summary>
        int m_pointerId;
        /// <summary>
        /// Board dimensions; m_board holds character codes as ints indexed [row][column] and is
        /// allocated from these in Start.
        /// </summary>
        int m_rowCount;
        int m_columnCount;
        /// <summary>
        /// Words requested from WordPlaceModule.Place; InitializeBoard needs at least nine to fill
        /// the list.
        /// </summary>
        int m_wordCount;
        /// <summary>
        /// Cell where the drag began and the cell it currently reaches; the end starts at (-1, -1)
        /// so the first OnDrag always registers a change.
        /// </summary>
        GridPosition m_startGridPosition;
        GridPosition m_endGridPosition;
        
        /// <summary>
        /// All words placed on the board; m_wordPosition and m_wordState share this indexing.
        /// </summary>
        string[] m_recommendedWord;
        /// <summary>
        /// Per-word stored position; ShowHint divides it by 8 to get a linear cell index, row *
        /// m_columnCount + column.
        /// </summary>
        int[] m_wordPosition;
        /// <summary>
        /// Per-word state: 0 placed but not listed, 1 shown in a list slot, 2 found. Start sizes it
        /// to 100, which caps the word count.
        /// </summary>
        int[] m_wordState;
        /// <summary>
        /// Letters under the current drag, rebuilt on every end-cell change and checked on release.
        /// </summary>
        string m_selString;
        int m_hintWordIdx;
        /// <summary>
        /// Set once every word is found, so the completion popup starts only once.
        /// </summary>
        bool m_finished;

        /// <summary>
        /// Starts a selection only when no other pointer owns one and the press lands inside the
        /// cell area.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            Vector2 pos = GetRelativePosition(eventData.position);

            if (m_pointerId == -1000 && IsInsideBorder(pos))
            {
                m_pointerId = eventData.pointerId;               
                m_startGridPosition = GetGridPosition(pos);
                // (-1, -1) cannot equal any real end cell, so the OnDrag call below always
                // highlights and reads at least the start letter, even for a tap with no movement.
                m_endGridPosition = new GridPosition(-1, -1);
                
                InitHighlight(m_startGridPosition);
                m_text_for_selectedWord.GetComponent<Text>().text = string.Empty;
                OnDrag(eventData);
            }
        }

        /// <summary>
        /// Points outside the board are ignored, so the selection keeps its last end cell while the
        /// pointer is out. Work is done only when the snapped end cell changes, which limits the
        /// tick sound and text rebuild to one per new cell.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            Vector2 pos = GetRelativePosition(eventData.position);

            if (m_pointerId == eventData.pointerId && IsInsideBorder(pos))
            {
                int direction;
                GridPosition end = GetEndPosition(pos, out direction);
                if (m_endGridPosition != end)
                {
                    m_endGridPosition = end;
                    // Loads the tick clip from Resources on each change and assigns it to the
                    // controller's AudioSource, replacing whatever clip it held.
                    controller.transform.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_GuessTick") as AudioClip;
                    controller.transform.GetComponent<AudioSource>().Play();
                    Highlight(m_startGridPosition, m_endGridPosition, direction);
                    // The letters are read again from the start cell each time rather than
                    // appended, because the end can move back or change direction.
                    m_selString = SelectWord(m_startGridPosition, m_endGridPosition);

                    // Boards with 12 or more rows skip the label and its capsule; only smaller
                    // boards update them.
                    if (m_rowCount < 12)
                    {
                        m_text_for_selectedWord.GetComponent<Text>().text = m_selString;
                        TopHighlight();
                    }
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            
        }

        /// <summary>
        /// Only the owning pointer's release ends the drag; it frees the board for the next press
        /// and checks the last selected letters.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {

            if (m_pointerId == eventData.pointerId)
            {
                m_pointerId = -1000;
                RemoveWord(m_selString);
            }
        }

        ////////////////////////////////////////////////////////////
        // Picking from board

        // function to get angle between (0, 0) ~ 360
        float GetAngle(float x, float y)
        {
            // Near-vertical vectors (|x| under 0.1) get a fixed angle instead of a division by a
            // tiny x; a zero vector falls into the downward case, 3*pi/2. Atan covers only -pi/2
            // to pi/2, so pi is added when x is negative and negatives wrap by 2*pi. Example: (-1,
            // -1) gives atan(1) + pi = 5*pi/4.
            float alpha;
            if (Mathf.Abs(x) < 0.1f)
            {
                if (y > 0)
                {
                    alpha = Mathf.PI / 2;
                }
                else
                {
                    alpha = -Mathf.PI / 2;
                }

            } else {
                alpha = Mathf.Atan(y / x);
                if (x < 0)
                {
                    alpha += Mathf.PI;
                }
            }

            if (alpha < 0)
            {
                alpha += Mathf.PI * 2;
            }
            return alpha;
        }

        /// <summary>
        /// Returns the lower-left corner of a cell in board units, x from the column and y from the
        /// row. Example: row 2, column 3 gives (17 + 198, 17 + 132) = (215, 149).
        /// </summary>
        Vector2 GetPosition(GridPosition gridPos)
        {
            return new Vector2(17 + gridPos.Y * 66, 17 + gridPos.X * 66);
        }

        /// <summary>
        /// Scales a screen pixel position to canvas units using GameData.can_Size, then subtracts
        /// the board's horizontal offset and its anchored y. The result is in the same units
        /// GetPosition uses.
        /// </summary>
        Vector2 GetRelativePosition(Vector2 pos)
        {
            Vector2 delta = new Vector2((GameData.can_Size.x - 760) / 2, GetComponent<RectTransform>().anchoredPosition.y);
            Vector2 relativePos = new Vector2(pos.x / Screen.width * GameData.can_Size.x, pos.y / Screen.height * GameData.can_Size.y);
            return relativePos - delta;
        }

        // Returns the index of Grid By using point position.
        GridPosition GetGridPosition(Vector2 pos)
        {
            // The cast truncates before the integer division. Example: point (100, 200) gives row
            // 183 / 66 = 2 and column 83 / 66 = 1. Callers check IsInsideBorder first.
            return new GridPosition((int)(pos.y - 17) / 66, (int)(pos.x - 17) / 66);
        }

        /// <summary>
        /// Snaps the pointer to one of eight directions measured from the start cell's lower-left
        /// corner. Right, up, left and down each span 60 degrees and each diagonal 30. Distance is
        /// whole 66-unit steps on the larger axis. The direction number times 45 degrees is the
        /// rotation Highlight applies.
        /// </summary>
        GridPosition GetEndPosition(Vector2 pos, out int direction)
        {
            Vector2 startPos = GetPosition(m_startGridPosition);
            int diffX = (int)(Mathf.Abs(pos.x - startPos.x) / 66);
            int diffY = (int)(Mathf.Abs(pos.y - startPos.y) / 66);

            int maxdiff = Mathf.Max(diffX, diffY);
            int mindiff = Mathf.Min(diffX, diffY);

            float angle = GetAngle(pos.x - startPos.x, pos.y - startPos.y);

            // calculate direction
            if (angle > 0 && angle <= Mathf.PI / 6)
            {
                // Example: start (2, 3) has corner (215, 149). A pointer at (350, 170) is 135
                // right and 21 up, so diffX is 2, diffY is 0 and the angle is about 0.15 rad. That
                // gives direction 0 and end (2, 5).
                direction = 0;
                return m_startGridPosition + new GridPosition(0, maxdiff);
            }
            else if (angle > Mathf.PI / 6 && angle <= Mathf.PI / 3)
            {
                direction = 1;
                // A diagonal that would leave the grid falls back to the smaller axis count, which
                // still moves rows and columns equally.
                if (IsInsideBorder(m_startGridPosition + new GridPosition(maxdiff, maxdiff))) {
                    return m_startGridPosition + new GridPosition(maxdiff, maxdiff);
                } else {
                    return m_startGridPosition + new GridPosition(mindiff, mindiff);
                }
            }
            else if (angle > Mathf.PI / 3 && angle <= Mathf.PI * 2 / 3)
            {
                direction = 2;
                return m_startGridPosition + new GridPosition(maxdiff, 0);
            }
            else if (angle > Mathf.PI * 2 / 3 && angle <= Mathf.PI * 5f / 6f)
            {
                direction = 3;
                if (IsInsideBorder(m_startGridPosition + new GridPosition(maxdiff, -maxdiff)))
                {
                    return m_startGridPosition + new GridPosition(maxdiff, -maxdiff);
                }
                else
                {
                    return m_startGridPosition + new GridPosition(mindiff, -mindiff);
                }
            }
            else if (angle > Mathf.PI * 5f / 6f && angle <= Mathf.PI * 7f / 6f)
            {
                direction = 4;
                // A pointer left of or below the start corner is already one cell past it before
                // covering a full 66 units. For that reason the left, down-left and down cases add
                // one extra step.
                return m_startGridPosition + new GridPosition(0, -maxdiff - 1);
            }
            else if (angle > Mathf.PI * 7f / 6f && angle <= Mathf.PI * 4f / 3f)
            {
                direction = 5;
                if (IsInsideBorder(m_startGridPosition + new GridPosition(-maxdiff - 1, -maxdiff - 1)))
                {
                    return m_startGridPosition + new GridPosition(-maxdiff - 1, -maxdiff - 1);
                }
                else
                {
                    return m_startGridPosition + new GridPosition(-mindiff - 1, -mindiff - 1);
                }
            }
            else if (angle > Mathf.PI * 4f / 3f && angle <= Mathf.PI * 5f / 3f)
            {
                direction = 6;
                return m_startGridPosition + new GridPosition(-maxdiff - 1, 0);
            }
            else if (angle > Mathf.PI * 5f / 3f && angle <= Mathf.PI * 11f / 6f)
            {
                direction = 7;
                if (IsInsideBorder(m_startGridPosition + new GridPosition(-maxdiff, maxdiff)))
                {
                    return m_startGridPosition + new GridPosition(-maxdiff, maxdiff);
                }
                else
                {
                    return m_startGridPosition + new GridPosition(-mindiff, mindiff);
                }
            }
            else
            {
                // An angle of exactly 0, or anything above 11*pi/6, also counts as right.
                direction = 0;
                return m_startGridPosition + new GridPosition(0, maxdiff);
            }
        }

        /// <summary>
        /// Point test against the outer edges of the cell area, excluding the 17-unit margin, with
        /// exclusive edges. With 11 columns and 11 rows the accepted x and y range is 17 to 743.
        /// </summary>
        bool IsInsideBorder(Vector2 pos)
        {
            Vector2 leftbottom = GetPosition(new GridPosition(0, 0));
            Vector2 righttop = GetPosition(new GridPosition(m_rowCount, m_columnCount));

            return (pos.x > leftbottom.x && pos.x < righttop.x 
                && pos.y > leftbottom.y && pos.y < righttop.y);
        }

        /// <summary>
        /// Cell-index test; GetEndPosition uses it to decide whether a diagonal fits.
        /// </summary>
        bool IsInsideBorder(GridPosition pos)
        {
            return (pos.X >= 0 && pos.Y >= 0 && pos.X < m_rowCount && pos.Y < m_columnCount);
        }

        /// <summary>
        /// Walks one cell at a time from m_startGridPosition toward en, each axis moving by -1, 0
        /// or +1, and appends every letter including both ends. The loop stops only on reaching en
        /// exactly, so en must lie on a row, column or 45-degree diagonal through the start, as
        /// GetEndPosition produces. Example: (2, 3) to (2, 5) reads (2, 3), (2, 4), (2, 5).
        /// </summary>
        string SelectWord(GridPosition st, GridPosition en)
        {

            int sign_x = 0;
            int sign_y = 0;
            if (st.X == en.X)
                sign_x = 0;
            else if (en.X > st.X)
                sign_x = 1;
            else
                sign_x = -1;

            if (st.Y == en.Y)
                sign_y = 0;
            else if (en.Y > st.Y)
                sign_y = 1;
            else
                sign_y = -1;

            int x = m_startGridPosition.X;
            int y = m_startGridPosition.Y;

            StringBuilder sb = new StringBuilder();
            while (x != en.X || y != en.Y)
            {
                sb.Append(System.Convert.ToChar(m_board[x][y]));
                x += sign_x;
                y += sign_y;
            }
            sb.Append(System.Convert.ToChar(m_board[x][y]));

            return sb.ToString();
        }

        // Highlight to start grid.
        void InitHighlight(GridPosition position)
        {
            // Both caps start on the start cell, the second turned 180 degrees. The bar starts
            // with zero width and a left pivot so Highlight can stretch it toward the end cell.
            Vector2 pos = GetPosition(position);

            m_half1 = Instantiate(halfCircle);
            m_half1.GetComponent<RectTransform>().sizeDelta = new Vector2(26, 46.6f);
            m_half1.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
            m_half1.GetComponent<Image>().color = m_colors[m_colorIndex];
            m_half1.SetParent(transform.Find("HighlightPanel"));
            m_half1.localScale = Vector3.one;
            m_half1.localPosition = pos + new Vector2(35, 33);

            m_half2 = Instantiate(halfCircle);
            m_half2.GetComponent<RectTransform>().sizeDelta = new Vector2(26, 46.6f);
            m_half2.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
            m_half2.GetComponent<Image>().color = m_colors[m_colorIndex];
            m_half2.SetParent(transform.Find("HighlightPanel"));
            m_half2.localScale = Vector3.one;
            m_half2.localPosition = pos + new Vector2(35, 33);
            m_half2.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

            m_line0 = Instantiate(line);
            m_line0.GetComponent<Image>().color = m_colors[m_colorIndex];
            m_line0.SetParent(transform.Find("HighlightPanel"));
            m_line0.localScale = Vector3.one;
            m_line0.localPosition = pos + new Vector2(35.0f, 33.0f);
            m_line0.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 46.6f);
            m_line0.GetComponent<RectTransform>().pivot = new Vector2(0.0f, 0.5f);

            // On boards under 12 rows this also rebuilds the capsule around the label, destroying
            // the previous one first so only one label capsule exists.
            if (m_rowCount < 12)
            {
                pos = m_text_for_selectedWord.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 6);
                if (m_half01 != null)
                    Destroy(m_half01.gameObject);
                if (m_half02 != null)
                    Destroy(m_half02.gameObject);
                if (m_line00 != null)
                    Destroy(m_line00.gameObject);

                m_half01 = Instantiate(halfCircle);
                m_half01.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 80);
                m_half01.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
                m_half01.GetComponent<Image>().color = m_colors[m_colorIndex];
                m_half01.SetParent(transform.Find("HighlightPanel"));
                m_half01.localScale = Vector3.one;
                m_half01.localPosition = pos - new Vector2(46, 0);

                m_half02 = Instantiate(halfCircle);
                m_half02.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 80);
                m_half02.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
                m_half02.GetComponent<Image>().color = m_colors[m_colorIndex];
                m_half02.SetParent(transform.Find("HighlightPanel"));
                m_half02.localScale = Vector3.one;
                m_half02.localPosition = pos + new Vector2(46, 0);
                m_half02.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

                m_line00 = Instantiate(line);
                m_line00.GetComponent<Image>().color = m_colors[m_colorIndex];
                m_line00.SetParent(transform.Find("HighlightPanel"));
                m_line00.localScale = Vector3.one;
                m_line00.localPosition = pos;
                m_line00.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 80);
                m_line00.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            }
        }

        /// <summary>
        /// Resizes the label capsule to the letter count: the bar is 40 + 50 per letter wide and
        /// the caps sit half of that minus 6 to either side. Example: four letters give a 240-wide
        /// bar with caps 117 left and right of the label position raised by 6.
        /// </summary>
        void TopHighlight()
        {
            int length = m_selString.Length;
            Vector2 pos = m_text_for_selectedWord.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 6);
            m_half01.localPosition = pos - new Vector2(40 + 50 * length - 6, 0) / 2;
            m_half01.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 80);

            m_half02.localPosition = pos + new Vector2(40 + 50 * length - 6, 0) / 2;
            m_half02.GetComponent<RectTransform>().sizeDelta = new Vector2(45, 80);
            
            m_line00.GetComponent<RectTransform>().sizeDelta = new Vector2(40 + 50 * length, 80);
        }

        void TopScale()
        {
            Vector2[] scale = new Vector2[2];
            scale[0] = new Vector2(1.1f, 1.1f);
            scale[1] = new Vector2(1, 1);
            float deltaWidth = m_line00.GetComponent<RectTransform>().sizeDelta.x;
            Vector2 anchoredPos = m_half01.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] pos = new Vector2[2];
            pos[0] = anchoredPos - new Vector2(deltaWidth * 0.05f, 0);
            pos[1] = anchoredPos;

            anchoredPos = m_half02.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] pos2 = new Vector2[2];
            pos2[0] = anchoredPos + new Vector2(deltaWidth * 0.05f, 0);
            pos2[1] = anchoredPos;
        }

        /// <summary>
        /// Turns both caps and the bar by 45 degrees per direction step and moves the second cap to
        /// the end cell. The bar is sized to the cap distance plus 6, with its pivot 3 units in
        /// from its left end. Example: an end two cells to the right puts the caps 132 apart, so
        /// the bar is 138 wide with pivot x 3/138.
        /// </summary>
        void Highlight(GridPosition st, GridPosition en, int direction)
        {
            int diff = Mathf.Max(Mathf.Abs(en.Y - st.Y), Mathf.Abs(en.X - st.X));

            m_half1.localRotation = Quaternion.Euler(new Vector3(0, 0, 45 * direction));

            m_half2.localRotation = Quaternion.Euler(new Vector3(0, 0, 45 * direction + 180));
            m_half2.localPosition = GetPosition(en) + new Vector2(35, 33);

            m_line0.localRotation = Quaternion.Euler(new Vector3(0, 0, 45 * direction));

            float length = (m_half1.localPosition - m_half2.localPosition).magnitude + 6;
            m_line0.GetComponent<RectTransform>().pivot = new Vector2(3.0f / length, 0.5f);
            m_line0.GetComponent<RectTransform>().sizeDelta = new Vector2(length, 46.6f);
        }

        /// <summary>
        /// Checks the selection against every word not yet found, and the first forward or reversed
        /// match counts. Unlisted words (state 0) can also be found; they are marked found without
        /// touching the list. A miss removes the board capsule, shakes the label away and plays the
        /// wrong sound.
        /// </summary>
        void RemoveWord(string word)
        {
            int i;
            for (i = 0; i < m_recommendedWord.Length; i++)
            {
                if (m_wordState[i] == 2)
                    continue;

                int res = EqualString(word, m_recommendedWord[i]);

                // A reversed match flips m_selString so the label and floating text show the word
                // as spelled in the list.
                if (res == 2)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int j = word.Length - 1; j >= 0; j--)
                    {
                        sb.Append(word[j]);
                    }

                    m_selString = sb.ToString();
                    if (m_rowCount < 12)
                    {
                        m_text_for_selectedWord.GetComponent<Text>().text = m_selString;
                    }
                }

                if (res > 0)
                {
                    m_correctNum++;
                    // A listed word frees its slot: the code looks for the matching slot among the
                    // nine children and hands it to ReplaceWord to refill.
                    if (m_wordState[i] == 1)
                    {
                        m_wordState[i] = 2;
                        int j = 0;
                        for (j = 0; j < 9; j++)
                        {
                            if (EqualString(m_panel_for_words.GetChild(j).GetComponent<Text>().text, word) > 0)
                            {
                                if (m_isHinting && j == m_hintWordIdx)
                                {
                                    m_isHinting = false;
                                    m_hintObj.gameObject.SetActive(false);
                                }
                                break;
                            }
                        }

                        StartCoroutine(ReplaceWord(j));
                    }
                    else
                    {
                        m_wordState[i] = 2;
                    }
                    break;
                }
            }


            // The loop index reaches the word count only when nothing matched, because a match
            // breaks out early.
            if (i == m_recommendedWord.Length)
            {
                // DestroyImmediate removes the first cap at once; Destroy removes the other two
                // pieces at the end of the frame.
                DestroyImmediate(m_half1.gameObject);
                Destroy(m_half2.gameObject);
                Destroy(m_line0.gameObject);

                if (m_rowCount < 12)
                {
                    StartCoroutine(PlayDisappearAnimation());
                }
                controller.transform.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Guess_Wrong") as AudioClip;
                controller.transform.GetComponent<AudioSource>().Play();
            }
            else
            {
                // Correct sounds cycle through nine clips: the first find plays clip 1, the ninth
                // plays clip 9, and the tenth plays clip 1 again.
                controller.transform.GetComponent<AudioSource>().clip = Resources.Load("sounds/WS_Guess_Correct_" + ((m_correctNum - 1) % 9 + 1)) as AudioClip;
                controller.transform.GetComponent<AudioSource>().Play();
                m_uptext.GetComponent<Text>().text = m_selString;
                // The current color is used and then advanced, wrapping to 0 after the fifth.
                m_uptext.GetComponent<Text>().color = m_colors[m_colorIndex++];
                StartCoroutine(PlayUpAnimation());
                if (m_rowCount < 12)
                {
                    TopScale();
                }
                if (m_colorIndex == m_colors.Length)
                {
                    m_colorIndex = 0;
                }

            }

            // Completion is checked after every release; ClockTimer and CompletePopup are
            // coroutines on the controller, stopped and started by name.
            if (m_correctNum == m_recommendedWord.Length && !m_finished)
            {
                m_finished = true;
                controller.StopCoroutine("ClockTimer");
                controller.StartCoroutine("CompletePopup");
            }
        }

        /// <summary>
        /// Builds x and y position curves with keyframes every dt seconds and plays them on the
        /// target's Animation component, adding one if needed.
        /// </summary>
        void WindAnimation(Transform target, Vector2[] position, float dt)
        {
            
            // Curves bind to the Transform of the target itself through the empty path. The clip
            // is marked legacy because the legacy Animation component plays only legacy clips.
            string[] target_properties = new string[2];
            target_properties[0] = "localPosition.x";
            target_properties[1] = "localPosition.y";
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;

            AnimationCurve[] curve = new AnimationCurve[3];
            Keyframe[][] keyframe = new Keyframe[2][];
            for (int i = 0; i < 2; i++)
            {
                keyframe[i] = new Keyframe[position.Length];
                for (int j = 0; j < position.Length; j++)
                {
                    if (i == 0)
                    {
                        keyframe[i][j] = new Keyframe(dt * j, position[j].x);
                    }
                    else
                    {
                        keyframe[i][j] = new Keyframe(dt * j, position[j].y);
                    }


                }
                curve[i] = new AnimationCurve(keyframe[i]);
                clip.SetCurve(string.Empty, typeof(Transform), target_properties[i], curve[i]);
            }

            if (target.GetComponent<Animation>() == null)
            {
                target.gameObject.AddComponent<Animation>();
            }
            target.GetComponent<Animation>().AddClip(clip, "anim");
            target.GetComponent<Animation>().Play("anim");
        }

        /// <summary>
        /// Works like WindAnimation but on localScale x and y, played under the name "scale". Each
        /// entry of scale becomes one keyframe, dt seconds after the previous one.
        /// </summary>
        void ScaleAnimation(Transform target, Vector2[] scale, float dt)
        {

            string[] target_properties = new string[2];
            target_properties[0] = "localScale.x";
            target_properties[1] = "localScale.y";
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;

            AnimationCurve[] curve = new AnimationCurve[2];
            Keyframe[][] keyframe = new Keyframe[2][];
            for (int i = 0; i < 2; i++)
            {
                keyframe[i] = new Keyframe[scale.Length];
                for (int j = 0; j < scale.Length; j++)
                {
                    if (i == 0)
                    {
                        keyframe[i][j] = new Keyframe(dt * j, scale[j].x);
                    }
                    else
                    {
                        keyframe[i][j] = new Keyframe(dt * j, scale[j].y);
                    }
                }
                curve[i] = new AnimationCurve(keyframe[i]);
                clip.SetCurve(string.Empty, typeof(Transform), target_properties[i], curve[i]);
            }

            if (target.GetComponent<Animation>() == null)
            {
                target.gameObject.AddComponent<Animation>();
            }
            target.GetComponent<Animation>().AddClip(clip, "scale");
            target.GetComponent<Animation>().Play("scale");
        }

        /// <summary>
        /// Shakes the label capsule and label left 30, right 50, left 10 and back in four 0.03 s
        /// steps, 0.12 s in all. The capsule pieces are destroyed as the shake ends, and the label
        /// text is cleared shortly after, at 0.13 s.
        /// </summary>
        IEnumerator PlayDisappearAnimation()
        {
            Vector2 pos = m_half01.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position = new Vector2[5];
            position[0] = new Vector2(pos.x, pos.y);
            position[1] = new Vector2(pos.x - 30, pos.y);
            position[2] = new Vector2(pos.x + 50, pos.y);
            position[3] = new Vector2(pos.x - 10, pos.y);
            position[4] = new Vector2(pos.x, pos.y);

            WindAnimation(m_half01, position, 0.03f);

            pos = m_half02.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position2 = new Vector2[5];
            position2[0] = new Vector2(pos.x, pos.y);
            position2[1] = new Vector2(pos.x - 30, pos.y);
            position2[2] = new Vector2(pos.x + 50, pos.y);
            position2[3] = new Vector2(pos.x - 10, pos.y);
            position2[4] = new Vector2(pos.x, pos.y);

            WindAnimation(m_half02, position2, 0.03f);


            pos = m_line00.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position3 = new Vector2[5];
            position3[0] = new Vector2(pos.x, pos.y);
            position3[1] = new Vector2(pos.x - 30, pos.y);
            position3[2] = new Vector2(pos.x + 50, pos.y);
            position3[3] = new Vector2(pos.x - 10, pos.y);
            position3[4] = new Vector2(pos.x, pos.y);

            WindAnimation(m_line00, position3, 0.03f);


            pos = m_text_for_selectedWord.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position4 = new Vector2[5];
            position4[0] = new Vector2(pos.x, pos.y);
            position4[1] = new Vector2(pos.x - 30, pos.y);
            position4[2] = new Vector2(pos.x + 50, pos.y);
            position4[3] = new Vector2(pos.x - 10, pos.y);
            position4[4] = new Vector2(pos.x, pos.y);

            WindAnimation(m_text_for_selectedWord, position4, 0.03f);


            Destroy(m_half01.gameObject, 0.12f);
            Destroy(m_half02.gameObject, 0.12f);
            Destroy(m_line00.gameObject, 0.12f);

            yield return new WaitForSeconds(0.13f);

            m_text_for_selectedWord.GetComponent<Text>().text = string.Empty;
        }

        /// <summary>
        /// Runs 70 steps, each raising the text 2 units and lowering its alpha by 0.01 with a 0.01
        /// s wait. The text rises about 140 units and loses 0.7 alpha before it is cleared and
        /// moved back.
        /// </summary>
        IEnumerator PlayUpAnimation()
        {
            for (int i = 0; i < 70; i++)
            {
                m_uptext.localPosition = m_uptext.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 2);
                Color color = m_uptext.GetComponent<Text>().color;
                m_uptext.GetComponent<Text>().color = new Color(color.r, color.g, color.b, color.a - 0.01f);
                yield return new WaitForSeconds(0.01f);
            }

            m_uptext.GetComponent<Text>().text = string.Empty;
            m_uptext.localPosition = new Vector2(380, 370);
        }

        /// <summary>
        /// Moves the first unlisted word (state 0) into the given slot. Its state changes before
        /// the first yield, which StartCoroutine runs at once, so a find right after this claims a
        /// different word. The slot fades 0.15 per channel over five 0.1 s steps, takes the new
        /// word, brightens 0.3 twice and ends white. With no unlisted word left, the slot turns
        /// gray.
        /// </summary>
        IEnumerator ReplaceWord(int index)
        {
            int i;
            for (i = 0; i < m_recommendedWord.Length; i++)
            {
                if (m_wordState[i] == 0)
                {
                    m_wordState[i] = 1;
                    float dc = 0.15f;
                    for (int j = 0; j < 5; j++)
                    {
                        Text text = m_panel_for_words.GetChild(index).GetComponent<Text>();
                        text.color = text.color - new Color(dc, dc, dc, dc);
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(0.1f);
                    m_panel_for_words.GetChild(index).GetComponent<Text>().text = m_recommendedWord[i];
                    dc = 0.3f;
                    for (int j = 0; j < 2; j++)
                    {
                        Text text = m_panel_for_words.GetChild(index).GetComponent<Text>();
                        text.color = text.color + new Color(dc, dc, dc, dc);
                        yield return new WaitForSeconds(0.1f);
                    }
                    m_panel_for_words.GetChild(index).GetComponent<Text>().color = Color.white;

                    break;
                }
            }
            if (i == m_recommendedWord.Length)
            {
                m_panel_for_words.GetChild(index).GetComponent<Text>().color = Color.gray;
            }
        }


        /// <summary>
        /// Compares two strings while skipping spaces. It returns 1 when s1 matches s2, 2 when s1
        /// read backwards matches s2, and 0 otherwise. The forward test runs first, so a palindrome
        /// returns 1. Example: "TAC" against "CAT" fails forward at the first letter and matches
        /// backwards, returning 2.
        /// </summary>
        int EqualString(string s1, string s2)
        {
            char[] ch1 = s1.ToCharArray();
            char[] ch2 = s2.ToCharArray();

            int i = 0, j = 0;
            while (i < ch1.Length && j < ch2.Length)
            {
                if (ch1[i] == ' ')
                {
                    i++;
                    continue;
                }
                if (ch2[j] == ' ')
                {
                    j++;
                    continue;
                }

                if (ch1[i] != ch2[j])
                    break;
                i++;
                j++;
            }

            // Both indices at their ends means every non-space character matched in order.
            if (i == ch1.Length && j == ch2.Length)
            {
                return 1;
            }

            i = ch1.Length - 1;
            j = 0;
            while (i >= 0 && j < ch2.Length)
            {
                if (ch1[i] == ' ')
                {
                    i--;
                    continue;
                }
                if (ch2[j] == ' ')
                {
                    j++;
                    continue;
                }

                if (ch1[i] != ch2[j])
                    break;
                i--;
                j++;
            }

            if (i == -1 && j == ch2.Length)
            {
                return 2;
            }

            return 0;
        }

        /// <summary>
        /// Spends one hint on a random listed word (state 1) and shows the marker on its stored
        /// cell. It makes at most 100 random picks; if none lands on a listed word, nothing is
        /// shown and no hint is spent. With no hints left it asks the scene controller to open the
        /// reward video popup instead.
        /// </summary>
        public void ShowHint()
        {

            if (m_isHinting)
                return;
            if (GameData.hintCount > 0)
            {

                int count = 0;
                while (count++ < 100)
                {
                    int windex = Random.Range(0, m_recommendedWord.Length);

                    if (m_wordState[windex] == 1)
                    {
                        --GameData.hintCount;

                        GameData.WriteSaveData();
                        m_isHinting = true;
                        m_hintObj.gameObject.SetActive(true);
                        // Example: a stored position of 200 gives cell index 25, which on an
                        // 11-column board is row 2, column 3.
                        m_hintObj.localPosition = GetPosition(new GridPosition(m_wordPosition[windex] / 8 / m_columnCount, m_wordPosition[windex] / 8 % m_columnCount)) + new Vector2(33, 33);
                        m_hintObj.SetAsLastSibling();
                        m_hintObj.GetComponent<Animator>().Play("HintAnimation");
                        m_hintWordIdx = windex;

                        m_textHintCount.GetComponent<Text>().text = GameData.hintCount.ToString();

                        break;
                    }
                }
            }
            else
            {
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameSceneController>().RewardVideoHintPopupOpen();
            }
        }

        /// <summary>
        /// Needs m_board, m_wordState and m_panel_for_words set first, as Start does before calling
        /// it. Every word begins unlisted; the first nine are then marked listed and written into
        /// the nine slots, so the word list needs at least nine entries.
        /// </summary>
        void InitializeBoard()
        {
            // initialize board
            WordPlaceModule.Place(m_board, m_wordCount);
            m_recommendedWord = WordPlaceModule.GetSelectedWords();
            m_wordPosition = WordPlaceModule.GetWordPosition();
            for (int i = 0; i < m_recommendedWord.Length; i++)
            {
                m_wordState[i] = 0;
            }
            for (int i = 0; i < m_board.Length; i++)
            {
                for (int j = 0; j < m_board[i].Length; j++)
                {
                    // One letter object per cell, placed at the cell's corner position and showing
                    // the stored code converted back to a char.
                    Transform tr = Instantiate(prefab_for_letter);
                    tr.SetParent(transform.Find("LetterPanel"));
                    tr.localPosition = GetPosition(new GridPosition(i, j));
                    tr.localScale = Vector3.one;
                    tr.GetComponent<Text>().text = System.Convert.ToChar(m_board[i][j]).ToString();
                }
            }

            for (int i = 0; i < 9; i++)
            {
                m_wordState[i] = 1;
                m_panel_for_words.GetChild(i).GetComponent<Text>().text = m_recommendedWord[i];
            }
        }

        // Use this for initialization
        void Start()
        {

            // Centres a 760-unit-wide board horizontally on the canvas at y 340;
            // GetRelativePosition subtracts this same offset. With 11 columns the board width 34 +
            // 66 * 11 is exactly 760.
            GetComponent<RectTransform>().anchoredPosition = new Vector2((GameData.can_Size.x - 760) / 2, 340);

            m_text_for_selectedWord = transform.Find("Text");
            m_uptext = transform.Find("UpText");
            m_hintObj = transform.Find("HighlightPanel").Find("HintObj");

            m_hintBtn = transform.parent.Find("HintButton");

            m_pointerId = -1000;
            m_columnCount = 11;



            // Infinite mode picks rows and word count from difficulty, Progression from the level
            // index. Integer Random.Range excludes its upper bound, so levels 10 to 19 get 13 or
            // 14 words and later levels 18 or 19. The largest settings hide the hint button, and
            // boards of 12 or more rows skip the label.
            if (GameData.m_mode == GameMode.Infinite)
            {
                if (GameData.m_diff == Difficulty.Easy)
                {
                    m_rowCount = 11;
                    m_wordCount = 9;
                }
                else if (GameData.m_diff == Difficulty.Medium)
                {
                    m_rowCount = 11;
                    m_wordCount = 14;
                }
                else
                {
                    m_hintBtn.gameObject.SetActive(false);
                    m_text_for_selectedWord.gameObject.SetActive(false);
                    m_rowCount = 13;
                    m_wordCount = 20;
                }
            }
            else if (GameData.m_mode == GameMode.Progression)
            {
                if (GameData.m_levelIndex < 10)
                {
                    m_wordCount = 9;
                    m_rowCount = 11;
                }
                else if (GameData.m_levelIndex < 20)
                {
                    m_wordCount = Random.Range(13, 15);
                    m_rowCount = 11;
                }
                else
                {
                    m_hintBtn.gameObject.SetActive(false);
                    m_wordCount = Random.Range(18, 20);
                    m_rowCount = 12;
                }
            }

            // make board size
            Vector2 sz = new Vector2(34 + 66 * m_columnCount, 34 + 66 * m_rowCount);

            // The background, highlight and letter panels all get the same size, so capsules and
            // letters share one coordinate frame.
            transform.Find("Image").GetComponent<RectTransform>().sizeDelta = sz;
            transform.Find("HighlightPanel").GetComponent<RectTransform>().sizeDelta = sz;
            transform.Find("LetterPanel").GetComponent<RectTransform>().sizeDelta = sz;

            // make char-containing board
            m_board = new int[m_rowCount][];
            for (int i = 0; i < m_rowCount; i++)
            {
                m_board[i] = new int[m_columnCount];
            }
            m_panel_for_words = transform.Find("WordPanel");
            m_wordState = new int[100];

            InitializeBoard();

            // initialize parameters
            controller = GameObject.Find("Main Camera").GetComponent<GameSceneController>();

            m_isHinting = false;
            // Integer Random.Range excludes its maximum, so the first color index is 0 to 3.
            m_colorIndex = UnityEngine.Random.Range(0, m_colors.Length - 1);
            m_correctNum = 0;

            m_textHintCount.GetComponent<Text>().text = GameData.hintCount.ToString();
        }
        /// <summary>
        /// Copies GameData.hintCount into the counter label, as Start and ShowHint also do after
        /// their own changes.
        /// </summary>
        public void HintUpdate()
        {
            m_textHintCount.GetComponent<Text>().text = GameData.hintCount.ToString();
        }
        // Update is called once per frame
        void Update()
        {

        }
    }
}
