/*
 * Builds a word-search grid. Initialize stores the candidate words sorted longest first. Place
 * clears an int grid of character codes, places the requested number of words along the eight
 * straight directions with recursive backtracking, and fills the leftover cells with random
 * capital letters. GetSelectedWords and GetWordPosition then return the placed words and their
 * encoded start slots in matching order. All state is static, so Initialize must run before Place,
 * and each Place call replaces the previous results.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

namespace Secret
{
    public class WordPlaceModule
    {
        /// <summary>
        /// Candidate words, longest first. Only Initialize sets this.
        /// </summary>
        private static string[] wordSet;
        private static List<string> selectedWords;
        /// <summary>
        /// Parallel to selectedWords. Each entry is cell * 8 + direction, where cell = row *
        /// columns + column.
        /// </summary>
        private static List<int> wordPosition;
        /// <summary>
        /// Target word count for the current Place call, read at every recursion level.
        /// </summary>
        private static int wordCount;

        private static Comparison<string> ck;

        public WordPlaceModule()
        {
        }

        public static void Initialize(List<object> list)
        {
            
            List<string> temp = new List<string>();

            foreach (object obj in list)
            {
                temp.Add(obj.ToString());
            }

            // Sorts by descending length so the longest words come first. List.Sort is not stable,
            // so words of equal length may end up in any order.
            temp.Sort(delegate(string a, string b)
            {
                return b.Length.CompareTo(a.Length);
            });

            wordSet = temp.ToArray();
        }

        /// <summary>
        /// Copies the words from the last Place call, each stored with its spaces intact.
        /// </summary>
        public static string[] GetSelectedWords()
        {
            return selectedWords.ToArray();
        }

        public static int[] GetWordPosition()
        {
            return wordPosition.ToArray();
        }

        /// <summary>
        /// Expects a rectangular grid, because every row is assumed to be as wide as board[0]. A
        /// cell holds -1 while empty and a character code once filled.
        /// </summary>
        public static void Place(int[][] board, int wordCount)
        {
            WordPlaceModule.wordCount = wordCount;
            selectedWords = new List<string>();
            selectedWords.Clear();

            wordPosition = new List<int>();
            wordPosition.Clear();

            for (int i = 0; i < board.Length; i++)
            {
                for (int j = 0; j < board[0].Length; j++)
                {
                    board[i][j] = -1;
                }
            }
            
            // If no complete set of wordCount words fits, PlaceCore backtracks to the untouched
            // grid with both lists empty. The loop below then fills the whole grid with random
            // letters.
            PlaceCore(board);

            for (int i = 0; i < board.Length; i++)
            {
                for (int j = 0; j < board[0].Length; j++)
                {
                    if (board[i][j] == -1)
                    {
                        // Random.Range with ints excludes the upper bound, so this yields 0 to 25
                        // and a code from 'A' (65) to 'Z' (90).
                        board[i][j] = UnityEngine.Random.Range(0, 26) + 'A';
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first backtracking. Each level places one more word and recurses. If the deeper
        /// levels fail, it removes its word and tries other picks. Returns true once wordCount
        /// words are placed.
        /// </summary>
        static bool PlaceCore(int[][] board)
        {
            int count = selectedWords.Count;

            if(count == wordCount)
            {
                return true;
            }

            int length = wordSet.Length;

            // Every (cell, direction) pair is one slot. check marks the slots already tried at
            // this level and is rebuilt on each call, so a deeper level may try the same slot
            // again.
            int d = board.Length * board[0].Length * 8;

            bool[] check = new bool[d];

            for (int i = 0; i < d; i++)
            {
                check[i] = false;
            }

            // The first word gets up to a million word picks and later words only ten, which
            // bounds the backtracking. Picking a word that is already chosen still uses up a try.
            int tryCount = count == 0 ? 1000000 : 10;

            // Snapshot of the grid on entry, used below to undo the cells of a rejected placement.
            int[][] temp = new int[board.Length][];

            for (int i = 0; i < board.Length; i++)
            {
                temp[i] = new int[board[0].Length];
                for (int j = 0; j < temp[i].Length; j++)
                {
                    temp[i][j] = board[i][j];
                }
            }

            // Eight step vectors indexed by direction, where x is the row and y the column. For
            // example, direction 1 steps one row down and one column right.
            int[] dirX = { 1, 1, 0, -1, -1, -1, 0, 1 };
            int[] dirY = { 0, 1, 1, 1, 0, -1, -1, -1 };

            while (tryCount-- > 0)
            {
                string word;

                // After 14 words, picks come only from the last fifth of the list, which holds the
                // shortest words. With 50 words the range is 40 to 49, and with fewer than 5 words
                // it is the whole list.
                if (count < 14)
                {
                    word = wordSet[UnityEngine.Random.Range(0, length)];
                }
                else
                {
                    word = wordSet[UnityEngine.Random.Range(length / 5 * 4, length)];
                }

                if (selectedWords.Contains(word))//contains word
                    continue;

                // Spaces are stripped for the grid, while selectedWords keeps the word as given.
                char[] c = GetEatWhiteSpaceString(word).ToCharArray();

                int detect = 20;
                while (detect-- > 0)
                {
                    // Tries up to 20 random slots per word. A slot is marked tried before the
                    // bounds check, so slots that fail are not drawn again at this level.
                    int index = UnityEngine.Random.Range(0, d);

                    if (check[index])
                        continue;

                    check[index] = true;

                    int dir = index % 8;

                    // Decodes the slot. With 10 columns, index 253 gives direction 253 % 8 = 5 and
                    // cell 31, which is row 3, column 1.
                    int x = (index / 8) / board[0].Length;
                    int y = (index / 8) % board[0].Length;

                    // A straight line stays inside the grid if both of its ends do, so only the
                    // last letter's cell needs checking.
                    if(x + dirX[dir] * (c.Length - 1) >= board.Length || x + dirX[dir] * (c.Length - 1) < 0)
                    {
                        continue;
                    }

                    if (y + dirY[dir] * (c.Length - 1) >= board[0].Length || y + dirY[dir] * (c.Length - 1) < 0)
                    {
                        continue;
                    }

                    int h = 0;

                    for (; h < c.Length; h++)
                    {
                        
                        int xi = x + dirX[dir] * h;
                        int yi = y + dirY[dir] * h;

                        // A cell can be shared only when it already holds the same letter, which
                        // is what lets words cross.
                        if (board[xi][yi] != -1 && board[xi][yi] != c[h])
                        {
                            break;
                        }
                        
                        board[xi][yi] = c[h];
                    }

                    if (h == c.Length)
                    {

                        selectedWords.Add(word);
                        wordPosition.Add(index);

                        bool result = PlaceCore(board);

                        if (result)
                        {
                            return true;
                        }

                        // Deeper levels have already removed their own entries, so index count is
                        // the entry this level added.
                        selectedWords.RemoveAt(count);
                        wordPosition.RemoveAt(count);
                    }

                    // Restores every cell of the word from the snapshot. This covers both a
                    // partial write stopped by a conflict and a full placement whose deeper search
                    // failed.
                    h = 0;
                    for (; h < c.Length; h++)
                    {

                        int xi = x + dirX[dir] * h;
                        int yi = y + dirY[dir] * h;

                        board[xi][yi] = temp[xi][yi];
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes only the space character; tabs and other whitespace stay.
        /// </summary>
        static string GetEatWhiteSpaceString(string str)
        {

            StringBuilder builder = new StringBuilder();

            foreach (char c in str.ToCharArray())
            {
                if (c == ' ')
                    continue;

                builder.Append(c);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reorders the list in place in two phases. First it repeatedly moves blocks to the end of
        /// the reversed list, then it runs ten rounds of splitting the list and interleaving the
        /// two parts.
        /// </summary>
        static void Shuffle(List<int> list)
        {
            int length = list.Count;

            list.Reverse();

            int loop = -1;
            while (++loop < 10)
            {

                int x = UnityEngine.Random.Range(0, length - 1);

                List<int> tmpList = new List<int>();

                int u = -1;
                while (++u < 10)
                {

                    if (x < 0)
                        break;
                    // Moves the block list[y..x] to the end, then continues with the part before
                    // it. For example, x = 5 and y = 2 moves three elements.
                    int y = UnityEngine.Random.Range(0, x);

                    int aff = x - y + 1;

                    tmpList.Clear();
                    while (aff-- > 0)
                    {
                        tmpList.Add(list[y]);
                        list.RemoveAt(y);
                    }

                    list.AddRange(tmpList);

                    x = y - 1;
                }

            }

            list.Reverse();

            loop = -1;
            while (++loop < 10)
            {

                List<int> a1 = new List<int>();
                List<int> a2 = new List<int>();

                // Split point near the middle. For example, a length of 20 gives r from 5 to 14.
                int r = UnityEngine.Random.Range(length / 2 - length / 4, length / 2 + length / 4);

                for (int i = 0; i < r; i++)
                {
                    a1.Add(list[i]);
                }

                for (int i = r; i < length; i++)
                {
                    a2.Add(list[i]);
                }

                list.Clear();

                int u1 = 0;
                int u2 = 0;
                // The int overload excludes the upper bound, so option is 0 and a1 fills the even
                // output positions while both parts last. For example, a1 = [1, 2] and a2 = [3, 4,
                // 5] give 1, 3, 2, 4, 5.
                int option = UnityEngine.Random.Range(0, 1);
                while (true)
                {
                    if (u1 == a1.Count && u2 == a2.Count)
                        break;

                    if (u1 == a1.Count)
                    {
                        list.Add(a2[u2++]);
                    }
                    else if (u2 == a2.Count)
                    {
                        list.Add(a1[u1++]);
                    }
                    else
                    {
                        if (list.Count % 2 == option)
                        {
                            list.Add(a1[u1++]);
                        }
                        else
                        {
                           list.Add(a2[u2++]);
                        }
                    }
                }
            }
        }
        
    }
}
