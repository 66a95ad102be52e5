/*
 * Runs a word-search round on an 11 by 11 letter grid, played by a local player who drags across
 * letters and by a simulated guest on a timer. Pointer events turn screen positions into canvas
 * units and then into grid cells. The drag snaps to one of eight directions, the letters under it
 * are read, and a capsule highlight is stretched over them. On release, RemoveWord matches the
 * text, forwards or reversed, against the recommended words not yet found. Update fires PickWord
 * after a random wait; it draws the guest's capsule and passes a word to the same RemoveWord, so
 * both sides share m_wordState, m_correctNum and the word panel. When m_correctNum reaches the
 * number of recommended words, RemoveWord updates GameData, saves, and starts the controller's
 * completion popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Secret
{
    public class MultiBoardManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IEndDragHandler 
    {
        /// <summary>
        /// Cloned once per board cell in InitializeBoard; its Text shows that cell's character.
        /// </summary>
        public Transform prefab_for_letter;
        /// <summary>
        /// Every capsule is built from clones of these: two half circles, one turned 180 degrees,
        /// as end caps, and the line stretched between them.
        /// </summary>
        public Transform halfCircle, line;
        /// <summary>
        /// The selected-word label above the board, and the floating texts that rise after a find:
        /// m_uptext for the player, m_uptext2 for the guest.
        /// </summary>
        Transform m_text_for_selectedWord, m_uptext, m_uptext2;
        /// <summary>
        /// Children 0 to 8 show the listed words; RemoveWord and ReplaceWord find and swap words by
        /// child index.
        /// </summary>
        Transform m_panel_for_words;

        MultiGameSceneController controller;
        /// <summary>
        /// Capsule for the player's current drag: m_half1 stays on the start cell, m_half2 follows
        /// the end cell and m_line0 spans them. A match leaves them in place as the found mark; a
        /// miss destroys them.
        /// </summary>
        Transform m_half1, m_half2, m_line0;
        /// <summary>
        /// Banner capsule behind the selected-word label, rebuilt per drag in InitHighlight and
        /// fitted to the word length in TopHighlight.
        /// </summary>
        Transform m_half01, m_half02, m_line00;

        /// <summary>
        /// Index 0 is the player's colour and index 4 the guest's, as used in InitHighlight,
        /// GuestShow and RemoveWord.
        /// </summary>
        Color[] m_colors = {
            new Color(240f/255, 80f/255, 80f/255),
            new Color(255f/255, 170f/255, 0f/255),
            new Color(170f/255, 60f/255, 240f/255),
            new Color(130f/255, 190f/255, 30f/255),
            new Color(20f/255, 140f/255, 200f/255)
        };
        int m_colorIndex;
        /// <summary>
        /// Finds by both sides together; it picks the correct-guess sound and ends the round when
        /// it reaches the number of recommended words.
        /// </summary>
        int m_correctNum;

        /// <summary>
        /// Character codes indexed [row][column], that is [GridPosition.X][GridPosition.Y].
        /// </summary>
        int[][] m_board;

        /// <summary>
        /// Id of the pointer that owns the current drag, or -1000 when none does; other pointers'
        /// events are ignored while a drag runs.
        /// </summary>
        int m_pointerId;
        int m_rowCount, m_columnCount;
        int m_wordCount;
        /// <summary>
        /// The end cell is reset to (-1, -1) on pointer down so the first OnDrag always sees a
        /// change and redraws.
        /// </summary>
        GridPosition m_startGridPosition, m_endGridPosition;
        string[] m_recommendedWord;
        /// <summary>
        /// One code per recommended word, decoded in PickWord as (row * m_columnCount + column) * 8
        /// + placement type; row 2, column 3, type 1 gives (2*11+3)*8+1 = 201.
        /// </summary>
        int[] m_wordPosition;
        /// <summary>
        /// State per recommended word: 0 not yet listed, 1 listed on the word panel, 2 found. Start
        /// sizes it to 100, so the recommended list must not be longer.
        /// </summary>
        int[] m_wordState;
        string m_selString;
        /// <summary>
        /// Time of the last guest pick and the random wait before the next, compared in Update.
        /// </summary>
        float m_selfTime;
        float m_intervalTime;
        /// <summary>
        /// Level gap between the two sides; GetIntervalTime shortens the guest's wait by it.
        /// </summary>
        int m_diffLevel;
        int m_you_find_count, m_guest_find_count;

        public void OnPointerDown(PointerEventData eventData) 
        {
            Vector2 position = GetRelativePosition(eventData.position);
            // A second finger is ignored while a drag is active, and a press outside the grid
            // starts nothing.
            if (m_pointerId == -1000 && IsInsideBorder(position)) {
                m_pointerId = eventData.pointerId;
                m_startGridPosition = GetGridPosition(position);
                m_endGridPosition = new GridPosition(-1, -1);
                // Builds a fresh capsule at the start cell in the player's colour, plus a new
                // banner above the board.
                InitHighlight(m_startGridPosition, true);
                m_text_for_selectedWord.GetComponent<Text>().text = string.Empty;
                // Running OnDrag at once highlights the pressed cell and sets m_selString to its
                // letter, so a release without movement checks that letter rather than the
                // previous selection.
                OnDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData) 
        {
            Vector2 position = GetRelativePosition(eventData.position);
            // Moves of other pointers and positions outside the grid are ignored, so the last
            // valid end cell stays selected.
            if (m_pointerId == eventData.pointerId && IsInsideBorder(position)) {
                int direction;
                GridPosition endPosition = GetEndPosition(position, out direction);
                // Sound, highlight and text update only when the snapped end cell changes, not on
                // every pointer move.
                if (m_endGridPosition != endPosition) {
                    m_endGridPosition = endPosition;
                    controller.transform.GetComponent<AudioSource>().clip = (Resources.Load("sounds/WS_GuessTick") as AudioClip);
                    controller.transform.GetComponent<AudioSource>().Play();
                    Highlight(m_startGridPosition, m_endGridPosition, direction);
                    m_selString = SelectWord(m_startGridPosition, m_endGridPosition);
                    // With the 11 rows set in Start this holds, so the label and banner above the
                    // board follow the selection.
                    if (m_rowCount < 12) {
                        m_text_for_selectedWord.GetComponent<Text>().text = m_selString;
                        TopHighlight();
                    }
                }
            }
        }
        
        public void OnEndDrag (PointerEventData eventData) 
        {
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Frees the board for the next press, then checks the final selection; the drag
            // capsule is kept or destroyed there.
            if (m_pointerId == eventData.pointerId) {
                m_pointerId = -1000;
                RemoveWord(m_selString, true);
            }
        }

        /// <summary>
        /// Returns the direction of (x, y) in radians within [0, 2π). When |x| is below 0.1 the
        /// result is π/2 or 3π/2 outright, avoiding division by a tiny x. Atan covers only -π/2 to
        /// π/2, so π is added for negative x and negatives then wrap by 2π: (-1, 1) gives -π/4 + π
        /// = 3π/4, and (1, -1) gives -π/4 + 2π = 7π/4.
        /// </summary>
        float GetAngle(float x, float y)
        {
            float ret;
            if (Mathf.Abs(x) < 0.1f) {
                if (y > 0) ret = Mathf.PI / 2; else ret = -Mathf.PI / 2;
            }
            else {
                ret = Mathf.Atan(y/x);
                if (x < 0) ret += Mathf.PI;
            }
            if (ret < 0) ret += Mathf.PI * 2;
            return ret;
        }


        /// <summary>
        /// Canvas position of a cell's origin corner on the board: a 17-unit margin plus 66 units
        /// per cell, column on x and row on y. Cell (2, 3) maps to (17 + 3*66, 17 + 2*66) = (215,
        /// 149).
        /// </summary>
        Vector2 GetPosition(GridPosition gridPos)
        {
            return new Vector2(17+gridPos.Y*66, 17+gridPos.X*66);
        }

        /// <summary>
        /// Scales screen pixels to the canvas size in GameData.can_Size and subtracts the board's
        /// anchoredPosition, giving board units. On a 1080-pixel-wide screen with a 720-unit
        /// canvas, x = 540 becomes 360 before the offset.
        /// </summary>
        Vector2 GetRelativePosition(Vector2 pos)
        {
            Vector2 boardPos = new Vector2(transform.GetComponent<RectTransform>().anchoredPosition.x, transform.GetComponent<RectTransform>().anchoredPosition.y);
            Vector2 curPos = new Vector2((pos.x/Screen.width)*GameData.can_Size.x, (pos.y/Screen.height)*GameData.can_Size.y);
            return curPos - boardPos;
        }

        /// <summary>
        /// Inverse of GetPosition with truncation: (215, 149) gives row (149-17)/66 = 2 and column
        /// (215-17)/66 = 3. Callers check IsInsideBorder first, so the results are not negative.
        /// </summary>
        GridPosition GetGridPosition(Vector2 pos)
        {
            return new GridPosition((int)((pos.y-17)/66), (int)((pos.x-17)/66));
        }

        /// <summary>
        /// Snaps the drag to one of eight directions, numbered 0 to 7 counter-clockwise in
        /// 45-degree steps from rightwards, and returns the end cell. Horizontal and vertical
        /// sectors are 60 degrees wide and diagonals 30. In directions 4, 5 and 6 the offset toward
        /// lower rows or columns gets an extra 1, because a point just left of or below the start
        /// cell's origin corner already lies in the neighbouring cell.
        /// </summary>
        GridPosition GetEndPosition(Vector2 pos, out int direction)
        {
            Vector2 startPosVec = GetPosition(m_startGridPosition);
            // The cast applies to the absolute difference before integer division, so a pointer
            // 140 units right of the corner gives dx = 2.
            int dx = (int)Mathf.Abs(pos.x - startPosVec.x)/66;
            int dy = (int)Mathf.Abs(pos.y - startPosVec.y)/66;
            int more = Mathf.Max(dx, dy);
            int less = Mathf.Min(dx, dy);

            float angle = GetAngle(pos.x - startPosVec.x, pos.y - startPosVec.y);
            if (angle > 0f && angle <= 30 * Mathf.Deg2Rad) {
                direction = 0;
                return m_startGridPosition + new GridPosition(0, more);
            }
            else if (angle > 30f * Mathf.Deg2Rad && angle <= 60f * Mathf.Deg2Rad) {
                direction = 1;
                // A diagonal uses the larger offset if that stays on the grid, else the smaller:
                // from (8, 3) with offsets 3 and 2, cell (11, 6) is off an 11-row grid, so (10, 5)
                // is returned.
                if (IsInsideBorder(m_startGridPosition + new GridPosition(more, more)))
                    return m_startGridPosition + new GridPosition(more, more);
                else
                    return m_startGridPosition + new GridPosition(less, less);
            }
            else if (angle > 60f * Mathf.Deg2Rad && angle <= 120f * Mathf.Deg2Rad) {
                direction = 2;
                return m_startGridPosition + new GridPosition(more, 0);
            }
            else if (angle > 120f * Mathf.Deg2Rad && angle <= 150f * Mathf.Deg2Rad) {
                direction = 3;
                if (IsInsideBorder(m_startGridPosition + new GridPosition(more, -more)))
                    return m_startGridPosition + new GridPosition(more, -more);
                else 
                    return m_startGridPosition + new GridPosition(less, -less);
            }
            else if (angle > 150f * Mathf.Deg2Rad && angle <= 210f * Mathf.Deg2Rad) {
                direction = 4;
                return m_startGridPosition + new GridPosition(0, -more-1);
            }
            else if (angle > 210f * Mathf.Deg2Rad && angle <= 240f * Mathf.Deg2Rad) {
                direction = 5;
                if (IsInsideBorder(m_startGridPosition + new GridPosition(-more-1, -more-1)))
                    return m_startGridPosition + new GridPosition(-more-1, -more-1);
                else
                    return m_startGridPosition + new GridPosition(-less-1, -less-1);
            }
            else if (angle > 240f * Mathf.Deg2Rad && angle <= 300f * Mathf.Deg2Rad) {
                direction = 6;
                return m_startGridPosition + new GridPosition(-more-1, 0);
            }
            else if (angle > 300f * Mathf.Deg2Rad && angle <= 330f * Mathf.Deg2Rad) {
                direction = 7;
                if (IsInsideBorder(m_startGridPosition + new GridPosition(-more, more)))
                    return m_startGridPosition + new GridPosition(-more, more);
                else
                    return m_startGridPosition + new GridPosition(-less, less);
            }
            else {
                // An angle of exactly 0 or above 330 degrees lands here and is taken as
                // rightwards.
                direction = 0;
                return m_startGridPosition + new GridPosition(0, more);
            }
        }
            
        /// <summary>
        /// Strict bounds from the origin corner (17, 17) to the far corner of cell (rowCount,
        /// columnCount), (743, 743) for an 11 by 11 grid; a point exactly on the edge counts as
        /// outside.
        /// </summary>
        bool IsInsideBorder(Vector2 pos)
        {
            Vector2 p1 = GetPosition(new GridPosition(0, 0));
            Vector2 p2 = GetPosition(new GridPosition(m_rowCount, m_columnCount));
            return (pos.x > p1.x && pos.x < p2.x && pos.y > p1.y && pos.y < p2.y);
        }

        bool IsInsideBorder(GridPosition pos)
        {
            // Cell-index check that rejects diagonal end cells leaving the grid.
            return pos.X >= 0 && pos.Y >= 0 && pos.X < m_rowCount && pos.Y < m_columnCount;
        }

        /// <summary>
        /// Walks from m_startGridPosition to en one cell at a time, stepping each axis by -1, 0 or
        /// +1, and appends each cell's character. It relies on GetEndPosition keeping diagonal
        /// offsets equal, so the walk hits en exactly. The walk starts at the field rather than st;
        /// the one caller passes that same cell. From (2, 3) to (2, 6) the step is (0, 1) and four
        /// letters are read.
        /// </summary>
        string SelectWord(GridPosition st, GridPosition en)
        {
            int dx = 0, dy = 0;
            if (st.X == en.X) dx = 0;
            else if (en.X > st.X) dx = 1;
            else dx = -1;
            if (st.Y == en.Y) dy = 0;
            else if (en.Y > st.Y) dy = 1;
            else dy = -1;

            int x = m_startGridPosition.X, y = m_startGridPosition.Y;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            while (x != en.X || y != en.Y) {
                sb.Append(System.Convert.ToChar(m_board[x][y]));
                x += dx; y += dy;
            }
            // The loop stops on reaching en, so its letter is appended here; a one-cell selection
            // yields one letter.
            sb.Append(System.Convert.ToChar(m_board[x][y]));

            return sb.ToString();
        }

        /// <summary>
        /// Sets m_colorIndex to the side's colour and clones the drag capsule at the start cell's
        /// centre, 35 and 33 units in from its corner. The body has zero length until Highlight
        /// stretches it. Each half circle pivots on its right-hand edge, so the copy turned 180
        /// degrees faces the other way.
        /// </summary>
        void InitHighlight(GridPosition position, bool isYouFind)
        {
            if (isYouFind)
                m_colorIndex = 0;
            else
                m_colorIndex = 4;

            Vector2 posVec = GetPosition(position);
            m_half1 = Instantiate(halfCircle);
            m_half1.GetComponent<RectTransform>().sizeDelta = new Vector2(26f, 46.6f);
            m_half1.GetComponent<RectTransform>().pivot = new Vector2(1f, 0.5f);
            m_half1.GetComponent<Image>().color = m_colors[m_colorIndex];
            m_half1.SetParent(transform.Find("HighlightPanel"));
            m_half1.localScale = Vector3.one;
            m_half1.localPosition = posVec + new Vector2(35f, 33f);
            
            m_half2 = Instantiate(halfCircle);
            m_half2.GetComponent<RectTransform>().sizeDelta = new Vector2(26f, 46.6f);
            m_half2.GetComponent<RectTransform>().pivot = new Vector2(1f, 0.5f);
            m_half2.GetComponent<Image>().color = m_colors[m_colorIndex];
            m_half2.SetParent(transform.Find("HighlightPanel"));
            m_half2.localScale = Vector3.one;
            m_half2.localPosition = posVec + new Vector2(35f, 33f);
            m_half2.localRotation = Quaternion.Euler(0f, 0f, 180f);
            
            m_line0 = Instantiate(line);
            m_line0.GetComponent<Image>().color = m_colors[m_colorIndex];
            m_line0.SetParent(transform.Find("HighlightPanel"));
            m_line0.localScale = Vector3.one;
            m_line0.localPosition = posVec + new Vector2(35f, 33f);
            m_line0.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 46.6f);
            m_line0.GetComponent<RectTransform>().pivot = new Vector2(0f, 0.5f);

            // For the player, the banner behind the label is rebuilt. Old pieces are destroyed
            // first; Unity's null check treats already destroyed objects as null, so pieces
            // removed by PlayDisappearAnimation are skipped.
            if (m_rowCount < 12 && isYouFind) {
                posVec = m_text_for_selectedWord.GetComponent<RectTransform>().anchoredPosition + new Vector2(0,6);
                if (m_half01 != null)
                    DestroyObject(m_half01.gameObject);
                if (m_half02 != null)
                    DestroyObject(m_half02.gameObject);
                if (m_line00 != null)
                    DestroyObject(m_line00.gameObject);
                
                m_half01 = Instantiate(halfCircle);
                m_half01.GetComponent<RectTransform>().sizeDelta = new Vector2(45f, 80f);
                m_half01.GetComponent<RectTransform>().pivot = new Vector2(1f, 0.5f);
                m_half01.GetComponent<Image>().color = m_colors[m_colorIndex];
                m_half01.SetParent(transform.Find("HighlightPanel"));
                m_half01.localScale = Vector3.one;
                m_half01.localPosition = posVec - new Vector2(46, 0);
                
                m_half02 = Instantiate(halfCircle);
                m_half02.GetComponent<RectTransform>().sizeDelta = new Vector2(45f, 80f);
                m_half02.GetComponent<RectTransform>().pivot = new Vector2(1f, 0.5f);
                m_half02.GetComponent<Image>().color = m_colors[m_colorIndex];
                m_half02.SetParent(transform.Find("HighlightPanel"));
                m_half02.localScale = Vector3.one;
                m_half02.localPosition = posVec + new Vector2(46, 0);
                m_half02.localRotation = Quaternion.Euler(0f, 0f, 180f);
                
                m_line00 = Instantiate(line);
                m_line00.GetComponent<Image>().color = m_colors[m_colorIndex];
                m_line00.SetParent(transform.Find("HighlightPanel"));
                m_line00.localScale = Vector3.one;
                m_line00.localPosition = posVec;
                m_line00.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 80);
                m_line00.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            }
        }

        /// <summary>
        /// Fits the banner to the selected text. The body is 40 plus 50 per letter wide, and each
        /// cap sits (width - 6) / 2 from the label centre, so a four-letter word gives a 240-unit
        /// body with caps at ±117.
        /// </summary>
        void TopHighlight()
        {
            int len = m_selString.Length;
            Vector2 posVec = m_text_for_selectedWord.GetComponent<RectTransform>().anchoredPosition + new Vector2(0,6);
            m_half01.localPosition = posVec - new Vector2(40 + 50*len-6, 0) / 2;
            m_half01.GetComponent<RectTransform>().sizeDelta = new Vector2(45f, 80f);
            
            m_half02.localPosition = posVec + new Vector2(40 + 50*len-6, 0) / 2;
            m_half02.GetComponent<RectTransform>().sizeDelta = new Vector2(45f, 80f);
            m_line00.GetComponent<RectTransform>().sizeDelta = new Vector2(40 + 50*len, 80);
        }

        /// <summary>
        /// Plays a 0.3-second pop on the banner after a player find. Label, body and caps scale
        /// from 1.1 back to 1, while each cap starts 5 percent of the body width further out and
        /// slides back; for a 240-unit body that is 12 units.
        /// </summary>
        void TopScale()
        {
            Vector2[] baseScale = new Vector2[] { new Vector2(1.1f, 1.1f), new Vector2(1f, 1f) };
            float sz = m_line00.GetComponent<RectTransform>().sizeDelta.x;

            Vector2 hf01 = m_half01.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] hfpos1 = new Vector2[]{ hf01 - new Vector2(sz*0.05f, 0), hf01};
            Vector2 hf02 = m_half02.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] hfpos2 = new Vector2[]{ hf02 + new Vector2(sz*0.05f, 0), hf02};

            ScaleAnimation(m_line00, baseScale, 0.30f);
            ScaleAnimation(m_text_for_selectedWord, baseScale, 0.30f);
            ScaleAnimation(m_half01, baseScale, 0.30f);
            ScaleAnimation(m_half02, baseScale, 0.30f);

            WindAnimation(m_half01, hfpos1, 0.30f);
            WindAnimation(m_half02, hfpos2, 0.30f);
        }

        /// <summary>
        /// Stretches the drag capsule to the end cell. Caps and body turn 45 degrees per direction
        /// step, m_half2 moves to the end cell's centre, and the body length is the cap distance
        /// plus 6. The pivot at 3 / length puts the start centre 3 units into the body, so it
        /// overhangs 3 units past each centre. A three-cell rightward selection gives distance 132,
        /// length 138 and pivot 3/138.
        /// </summary>
        void Highlight(GridPosition st, GridPosition en, int direction)
        {
            m_half1.localRotation = Quaternion.Euler(0f, 0f, 45 * direction);
            m_half2.localRotation = Quaternion.Euler(0f, 0f, 45 * direction + 180);

            m_half2.localPosition = GetPosition(en) + new Vector2(35f, 33f);

            m_line0.localRotation = Quaternion.Euler(0f, 0f, 45 * direction);
            float length = (m_half1.localPosition - m_half2.localPosition).magnitude + 6;
            m_line0.GetComponent<RectTransform>().pivot = new Vector2(3f/length, 0.5f);
            m_line0.GetComponent<RectTransform>().sizeDelta = new Vector2 (length, 46.6f);
        }

        /// <summary>
        /// Checks a selected string against the recommended words not yet found and books the first
        /// match for the given side. A reversed match flips m_selString so labels show the word in
        /// list order. A listed word is marked found and its panel slot goes to ReplaceWord; an
        /// unlisted one is only marked found. Without a match the player's drag capsule is
        /// destroyed and the miss sound plays.
        /// </summary>
        void RemoveWord(string word, bool isYouFind)
        {
            //find word
            m_selString = word;
            int k;
            for (k = 0; k < m_recommendedWord.Length; ++k) {
                // Found words are skipped, so selecting one again counts as a miss.
                if (m_wordState[k] == 2) continue;

                int cmp = EqualString(word, m_recommendedWord[k]);
                if (cmp == 2) {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    for (int i = word.Length-1; i >= 0; --i)
                        sb.Append(word[i]);
                    m_selString = sb.ToString();
                }
                if (isYouFind && cmp > 0)
                    m_you_find_count++;

                if (cmp > 0) {
                    if (isYouFind)
                        m_text_for_selectedWord.GetComponent<Text>().text = m_selString;
                    m_correctNum++;

                    if (m_wordState[k] == 1) {
                        m_wordState[k] = 2;
                        // Only panel children 0 to 8 are searched; the slot whose text matches the
                        // word in either direction is refilled.
                        for (int z = 0; z < 9; ++z) {
                            if (EqualString(m_panel_for_words.GetChild(z).GetComponent<Text>().text, word) > 0) {
                                StartCoroutine(ReplaceWord(z));
                                break;
                            }
                        }
                    }
                    else {
                        m_wordState[k] = 2;
                    }
                    break;
                }
            }
            // The loop ran out without a break, so nothing matched. The guest never lands here,
            // because PickWord passes a word still in state 1 and EqualString matches a word with
            // itself.
            if (k == m_recommendedWord.Length) {
                // On a match these pieces would stay as the found mark; on a miss they go.
                DestroyImmediate(m_half1.gameObject);
                Destroy(m_half2.gameObject);
                DestroyObject(m_line0.gameObject);
                if (m_rowCount < 12)
                    StartCoroutine(PlayDisappearAnimation());
                controller.transform.GetComponent<AudioSource>().clip = (Resources.Load("sounds/WS_Guess_Wrong") as AudioClip);
                controller.transform.GetComponent<AudioSource>().Play();
            }
            else {
                // Sound files 1 to 9 cycle with the find count: the 10th find gives (10-1)%9+1 =
                // 1.
                controller.transform.GetComponent<AudioSource>().clip = (Resources.Load("sounds/WS_Guess_Correct_" + ((m_correctNum-1)%9+1)) as AudioClip);
                controller.transform.GetComponent<AudioSource>().Play();
                //up animation
                if (isYouFind) {
                    m_uptext.GetComponent<Text>().text = m_selString;
                    // The colour is reset with full alpha, which PlayUpAnimation then fades; each
                    // side has its own floating label.
                    m_uptext.GetComponent<Text>().color = m_colors[0];
                    StartCoroutine(PlayUpAnimation(m_uptext));
                }
                else {
                    m_uptext2.GetComponent<Text>().text = m_selString;
                    m_uptext2.GetComponent<Text>().color = m_colors[4];
                    StartCoroutine(PlayUpAnimation(m_uptext2));
                }
                if (m_rowCount < 12 && isYouFind) TopScale();
                if (m_colorIndex == m_colors.Length)
                    m_colorIndex = 0;
            }
           
            // m_correctNum counts both players' finds. The round completes once every recommended
            // word is found, not just the 9 on display, and only on that find, not on a later miss.
            if (k < m_recommendedWord.Length && m_correctNum == m_recommendedWord.Length) {
                // complete
                GameData.OldLevel = GameData.multiLevel;
                // Each level rises by that side's finds plus one, so a 6 to 3 result adds 7 and 4.
                // A tie counts as a loss for the player.
                GameData.multiLevel = GameData.multiLevel + (m_you_find_count+1);
                GameData.multiLevel2 = GameData.multiLevel2 + (m_guest_find_count+1);
                if (m_you_find_count > m_guest_find_count) {
                    controller.m_isWin = true;
                    GameData.winCount++;
                    GameData.winNum++;
                }
                else {
                    controller.m_isWin = false;
                    GameData.loseCount++;
                    GameData.loseNum++;
                }
                GameData.WriteSaveData();

                controller.StopCoroutine("ClockTimer");
                controller.StartCoroutine("CompletePopup");
            }
        }
        
        /// <summary>
        /// Builds a legacy clip that moves the target's localPosition x and y through the given
        /// points, one key every dt seconds, and plays it on the target's Animation component,
        /// adding one if needed. It runs dt times (points - 1): five points at 0.03 take 0.12
        /// seconds. z is not animated.
        /// </summary>
        void WindAnimation(Transform target, Vector2[] position, float dt)
        {
            string[] relativePath = new string[] { "localPosition.x", "localPosition.y" };
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;
            AnimationCurve[] curve = new AnimationCurve[2];
            Keyframe[][] keyframe = new Keyframe[2][];

            for (int i = 0; i < 2; ++i) {
                keyframe[i] = new Keyframe[position.Length];
                for (int x = 0; x < position.Length; ++x) {
                    keyframe[i][x] = new Keyframe(dt * x, i == 0 ? position[x].x : position[x].y);
                }

                curve[i] = new AnimationCurve(keyframe[i]);
                clip.SetCurve(string.Empty, typeof(Transform), relativePath[i], curve[i]);
            }

            if (target.GetComponent<Animation>() == null)
                target.gameObject.AddComponent<Animation>();
            target.GetComponent<Animation>().AddClip(clip, "anim");
            target.GetComponent<Animation>().Play("anim");
        }

        /// <summary>
        /// Same construction as WindAnimation, for localScale x and y under the clip name scale;
        /// two points at 0.3 give a 0.3-second change.
        /// </summary>
        void ScaleAnimation(Transform target, Vector2[] scale, float dt)
        {
            string[] relativePath = new string[] { "localScale.x", "localScale.y" };
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;
            AnimationCurve[] curve = new AnimationCurve[2];
            Keyframe[][] keyframe = new Keyframe[2][];

            for (int i = 0; i < 2; ++i) {
                keyframe[i] = new Keyframe[scale.Length];
                for (int x = 0; x < scale.Length; ++x) {
                    keyframe[i][x] = new Keyframe(dt * x, i == 0 ? scale[x].x : scale[x].y);
                }
                
                curve[i] = new AnimationCurve(keyframe[i]);
                clip.SetCurve(string.Empty, typeof(Transform), relativePath[i], curve[i]);
            }
            if (target.GetComponent<Animation>() == null)
                target.gameObject.AddComponent<Animation>();
            target.GetComponent<Animation>().AddClip(clip, "scale");
            target.GetComponent<Animation>().Play("scale");
        }

        /// <summary>
        /// Shakes the banner and label after a miss: each goes 30 left, then 50 right of its start,
        /// then 10 left, then back, in four 0.03-second steps. The banner pieces are destroyed
        /// after 0.12 seconds, the length of the shake, and only then is the label cleared.
        /// </summary>
        IEnumerator PlayDisappearAnimation()
        {
            Vector2 pos = m_half01.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position = new Vector2[5] { 
                new Vector2(pos.x, pos.y), 
                new Vector2(pos.x-30, pos.y), 
                new Vector2(pos.x+50, pos.y),
                new Vector2(pos.x-10, pos.y),
                new Vector2(pos.x, pos.y) };
            WindAnimation(m_half01, position, 0.03f);
            
            pos = m_half02.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position2 = new Vector2[5] { 
                new Vector2(pos.x, pos.y), 
                new Vector2(pos.x-30, pos.y), 
                new Vector2(pos.x+50, pos.y),
                new Vector2(pos.x-10, pos.y),
                new Vector2(pos.x, pos.y) };
            WindAnimation(m_half02, position2, 0.03f);
            
            pos = m_line00.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position3 = new Vector2[5] { 
                new Vector2(pos.x, pos.y), 
                new Vector2(pos.x-30, pos.y), 
                new Vector2(pos.x+50, pos.y),
                new Vector2(pos.x-10, pos.y),
                new Vector2(pos.x, pos.y) };
            WindAnimation(m_line00, position3, 0.03f);
            
            pos = m_text_for_selectedWord.GetComponent<RectTransform>().anchoredPosition;
            Vector2[] position4 = new Vector2[5] { 
                new Vector2(pos.x, pos.y), 
                new Vector2(pos.x-30, pos.y), 
                new Vector2(pos.x+50, pos.y),
                new Vector2(pos.x-10, pos.y),
                new Vector2(pos.x, pos.y) };
            WindAnimation(m_text_for_selectedWord, position4, 0.03f);
            
            DestroyObject(m_half01.gameObject, 0.12f);
            DestroyObject(m_half02.gameObject, 0.12f);
            DestroyObject(m_line00.gameObject, 0.12f);
            
            yield return new WaitForSeconds(0.12f);
            
            m_text_for_selectedWord.GetComponent<Text>().text = string.Empty;
        }

        /// <summary>
        /// Raises a found-word label 2 units and lowers its alpha by 0.01 per step for 70 steps of
        /// at least 0.01 seconds each: 140 units and 0.7 alpha in all. It then clears the label and
        /// puts it back at (380, 370) for the next find.
        /// </summary>
        IEnumerator PlayUpAnimation(Transform text)
        {
            for (int i = 0; i < 70; ++i) {
                text.localPosition = text.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 2);
                Color c = text.GetComponent<Text>().color;
                text.GetComponent<Text>().color = new Color(c.r, c.g, c.b, c.a-0.01f);
                yield return new WaitForSeconds(0.01f);
            }
            
            text.GetComponent<Text>().text = string.Empty;
            text.localPosition = new Vector2(380, 370);
        }

        /// <summary>
        /// Refills panel slot index with the first recommended word still in state 0, marking it
        /// listed before the fade starts. The text dims by 0.15 per channel, alpha included, five
        /// times over 0.5 seconds. The word is swapped after another 0.1 seconds, then the text
        /// brightens by 0.3 twice and is set to white. With no unlisted word left, the slot turns
        /// gray and keeps the found word.
        /// </summary>
        IEnumerator ReplaceWord(int index)
        {
            int i;
            for (i = 0; i < m_recommendedWord.Length; ++i) {
                if (m_wordState[i] == 0) {
                    m_wordState[i] = 1;
                    float dc = 0.15f;
                    //color wait
                    for (int x = 0; x < 5; ++x) {
                        Text text = m_panel_for_words.GetChild(index).GetComponent<Text>();
                        text.color = text.color - new Color(dc, dc, dc, dc);
                        yield return new WaitForSeconds (0.1f);
                    }
                    //Replace Word
                    yield return new WaitForSeconds (0.1f);
                    m_panel_for_words.GetChild(index).GetComponent<Text>().text = m_recommendedWord[i];
                    //color wait
                    dc = 0.3f;
                    for (int x = 0; x < 2; ++x) {
                        Text text = m_panel_for_words.GetChild(index).GetComponent<Text>();
                        text.color = text.color + new Color(dc, dc, dc, dc);
                        yield return new WaitForSeconds (0.1f);
                    }
                    m_panel_for_words.GetChild(index).GetComponent<Text>().color = Color.white;
                    break;
                }
            }
            if (i == m_recommendedWord.Length) {
                m_panel_for_words.GetChild (index).GetComponent<Text> ().color = Color.gray;
            }
        }

        /// <summary>
        /// Returns 1 when s1 equals s2 read forwards and 2 when s1 read backwards equals s2,
        /// skipping spaces in both; otherwise it returns 0. Forwards is tried first, so a
        /// palindrome gives 1. TAC against CAT fails forwards at T and C, then matches backwards
        /// and gives 2. Spaces are skipped only while both strings still have characters left, so a
        /// trailing space in one string alone leaves its index short of the end and that test
        /// fails.
        /// </summary>
        int EqualString(string s1, string s2)
        {
            char[] arr1 = s1.ToCharArray(), arr2 = s2.ToCharArray();

            //First to End
            int x, y;
            for (x = 0, y = 0; x < arr1.Length && y < arr2.Length;) {
                if (arr1[x] == ' ') x++;
                else if (arr2[y] == ' ') y++;
                else {
                    if (arr1[x] != arr2[y]) break;
                    x++;
                    y++;
                }
            }
            if (x == arr1.Length && y == arr2.Length) return 1;

            //End To First
            for (x = arr1.Length-1, y = 0; x >= 0 && y < arr2.Length;) {
                if (arr1[x] == ' ') x--;
                else if (arr2[y] == ' ') y++;
                else {
                    if (arr1[x] != arr2[y]) break;
                    x--;
                    y++;
                }
            }
            if (x == -1 && y == arr2.Length) return 2;

            return 0;
        }

        /// <summary>
        /// Fills m_board through WordPlaceModule and takes its word list and placement codes. It
        /// then clones one letter per cell at the cell's corner position and lists the first nine
        /// words on the panel as state 1; the rest stay 0. The panel loop needs at least nine
        /// recommended words.
        /// </summary>
        void InitializeBoard()
        {
            //Initialize Board, Current Word State
            WordPlaceModule.Place(m_board, m_wordCount);
            m_recommendedWord = WordPlaceModule.GetSelectedWords();
            m_wordPosition = WordPlaceModule.GetWordPosition();
            for (int i = 0; i < m_recommendedWord.Length; ++i) {
                m_wordState[i] = 0;
            }
            
            //draw board
            for (int i = 0; i < m_board.Length; ++i)
                for (int j = 0; j < m_board[i].Length; ++j) {
                    Transform letter = Instantiate(prefab_for_letter);
                    letter.SetParent(transform.Find("LetterPanel"));
                    letter.localPosition = GetPosition(new GridPosition(i, j));
                    letter.localScale = Vector3.one;
                    // Board entries are character codes, turned into one-letter strings.
                    letter.GetComponent<Text>().text = "" + System.Convert.ToChar(m_board[i][j]) + "";
                }
            //draw word panel
            for (int i = 0; i < 9; ++i) {
                m_wordState[i] = 1;
                m_panel_for_words.GetChild(i).GetComponent<Text>().text = m_recommendedWord[i];
            }
        }

        void Start()
        {
            m_text_for_selectedWord = transform.Find("Text");
            m_uptext = transform.Find("UpText");
            m_uptext2 = transform.Find("UpText2");
            controller = GameObject.Find("Main Camera").GetComponent<MultiGameSceneController>();

            m_pointerId = -1000;
            m_rowCount = m_columnCount = 11;
            m_wordCount = 9;

            m_you_find_count = 0;
            m_guest_find_count = 0;

            // Margins of 17 units on both sides of 11 cells of 66 give 34 + 726 = 760 units,
            // shared by the background, highlight and letter panels.
            Vector2 boardSize = new Vector2(34 + 66 * m_columnCount, 34 + 66 * m_rowCount);
            transform.Find("Image").GetComponent<RectTransform>().sizeDelta = boardSize;
            transform.Find("HighlightPanel").GetComponent<RectTransform>().sizeDelta = boardSize;
            transform.Find("LetterPanel").GetComponent<RectTransform>().sizeDelta = boardSize;
            
            //Initialize Word Panel, Current Word State, Board
            m_board = new int[m_rowCount][];
            for (int i = 0; i < m_rowCount; ++i)
                m_board[i] = new int[m_columnCount];

            m_panel_for_words = transform.Find("WordPanel");
            m_wordState = new int[100];
            InitializeBoard();
            
            //Colors
            controller = GameObject.Find("Main Camera").GetComponent<MultiGameSceneController>();
            // Yields 0 to 3 only; InitHighlight overwrites it at each press.
            m_colorIndex = Random.Range(0, m_colors.Length-1);
            m_correctNum = 0;

            m_selfTime = Time.time;
            // Integer division groups levels by six: levels 20 and 7 give 3 - 1 = 2.
            m_diffLevel = GameData.multiLevel / 6 - GameData.multiLevel2 / 6;
            // The first guest pick waits by the zero-find interval.
            m_intervalTime = GetIntervalTime(m_diffLevel, m_guest_find_count);
        }

        /// <summary>
        /// Lets the guest find a word. It tries random indices below m_wordCount until one is in
        /// state 1, decodes that word's start cell and placement type, draws the guest capsule and
        /// books the find through RemoveWord. Only indices 0 to 8 are tried, so words listed later
        /// by ReplaceWord are never picked by the guest.
        /// </summary>
        void PickWord()
        {
            // Per placement type, dx steps the row and dy the column, and dir gives the matching
            // highlight direction: type 0 steps to the next row, direction 2, and type 2 to the
            // next column, direction 0.
            int[] dx = {1,1,0,-1,-1,-1,0,1};
            int[] dy = {0,1,1,1,0,-1,-1,-1};
            int[] dir = {2,1,0,7,6,5,4,3};
            
            int iter = 0;
            while (++iter < 1000) {
                // Random.Range with ints excludes the upper bound, so k runs 0..m_wordCount-1.
                // Retrying up to 1000 times finds a word in state 1 on the panel; if none is
                // found, this tick passes with no pick.
                int k = Random.Range(0, m_wordCount);
                if (m_wordState[k] == 1) {
                    int type = m_wordPosition[k] % 8;
                    int x = m_wordPosition[k] / 8 / m_columnCount;
                    int y = m_wordPosition[k] / 8 % m_columnCount;
                    // Starting at -1, length ends as the offset from the first letter to the last:
                    // CAT at (4, 5) with type 2 ends at (4, 7).
                    int length = -1;
                    string word = m_recommendedWord[k];
                    foreach (char z in word)
                        if (z != ' ') length++;
                    GuestShow(new GridPosition(x,y), new GridPosition(x+(dx[type]*length), y+(dy[type]*length)), dir[type]);
                    // Counted before RemoveWord, so the find is included if it completes the round
                    // and decides the winner.
                    m_guest_find_count++;
                    // The player's selection in progress is kept through the guest's find.
                    string selString = m_selString;
                    RemoveWord(m_recommendedWord[k], false);
                    m_selString = selString;
                    break;
                }
            }
        }

        void Update()
        {
            // Once the wait passes, the guest picks a word and the next wait is drawn with the
            // updated find count.
            if (Time.time - m_selfTime > m_intervalTime) {
                m_selfTime = Time.time;
                PickWord ();
                m_intervalTime = GetIntervalTime(m_diffLevel, m_guest_find_count);
            }
        }

        /// <summary>
        /// Random wait that grows with the guest's finds: (count + 1) times 6 to 10 seconds,
        /// shortened by 2.5 seconds per level of gap, kept within 3 to 60. After two finds with a
        /// gap of 2 it is 18 to 30 less 5, that is 13 to 25; with no finds and a gap of 4 it is
        /// held at 3.
        /// </summary>
        float GetIntervalTime(int lvDiff, int count)
        {
            float itime = Random.Range((count+1) * 6f, (count+1) * 10f);

            itime -= lvDiff * 2.5f;
            if (itime < 3)
                itime = 3;
            if (itime > 60)
                itime = 60;

            return itime;
        }
        

        /// <summary>
        /// Draws a permanent capsule in the guest colour from start to end, with the same cap,
        /// body, pivot and rotation geometry as InitHighlight and Highlight. The pieces are held
        /// only in locals, so the player's drag capsule in m_half1, m_half2 and m_line0 is not
        /// touched.
        /// </summary>
        void GuestShow(GridPosition start, GridPosition end, int direction)
        {
            int colorIdx = 4;
            Transform half1 = Instantiate(halfCircle);
            half1.GetComponent<RectTransform>().sizeDelta = new Vector2(26f, 46.6f);
            half1.GetComponent<RectTransform>().pivot = new Vector2(1f, 0.5f);
            half1.GetComponent<Image>().color = m_colors[colorIdx];
            half1.SetParent(transform.Find("HighlightPanel"));
            half1.localScale = Vector3.one;
            half1.localPosition = GetPosition(start) + new Vector2(35f, 33f);
            half1.localRotation = Quaternion.Euler(0f, 0f, 45 * direction);
            
            Transform half2 = Instantiate(halfCircle);
            half2.GetComponent<RectTransform>().sizeDelta = new Vector2(26f, 46.6f);
            half2.GetComponent<RectTransform>().pivot = new Vector2(1f, 0.5f);
            half2.GetComponent<Image>().color = m_colors[colorIdx];
            half2.SetParent(transform.Find("HighlightPanel"));
            half2.localScale = Vector3.one;
            half2.localPosition = GetPosition(end) + new Vector2(35f, 33f);
            half2.localRotation = Quaternion.Euler(0f, 0f, 45 * direction + 180);
            
            float length = (half1.localPosition - half2.localPosition).magnitude + 6;
            
            Transform line0 = Instantiate(line);
            line0.GetComponent<Image>().color = m_colors[colorIdx];
            line0.SetParent(transform.Find("HighlightPanel"));
            line0.GetComponent<RectTransform>().sizeDelta = new Vector2(length, 46.6f);
            line0.GetComponent<RectTransform>().pivot = new Vector2(3f/length, 0.5f);
            line0.localScale = Vector3.one;
            line0.localPosition = GetPosition(start) + new Vector2(35f, 33f);
            line0.localRotation = Quaternion.Euler(0f, 0f, 45 * direction);
        }
    }
}
