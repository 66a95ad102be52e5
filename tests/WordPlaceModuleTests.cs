/*
 * Tests WordPlaceModule. AssertPlaced decodes each recorded position into a start cell and one of
 * eight directions. It then compares every letter of the word, with spaces removed, against the
 * board. The other tests also check the word choice, the filler letters, and a word exactly as
 * long as the board side.
 */
using System.Collections.Generic;
using System.Linq;
using Secret;
using Xunit;

public class WordPlaceModuleTests
{
    // The row and column steps of the eight directions, as WordPlaceModule records them.
    internal static readonly int[] rowStep = { 1, 1, 0, -1, -1, -1, 0, 1 };
    internal static readonly int[] columnStep = { 0, 1, 1, 1, 0, -1, -1, -1 };

    /// <summary>Checks that every chosen word stands at its recorded cell and direction.</summary>
    internal static void AssertPlaced(int[][] board, string[] words, int[] positions)
    {
        // All rows are assumed to have the width of row 0.
        int columns = board[0].Length;
        for (int i = 0; i < words.Length; i++)
        {
            // Spaces are dropped, so "ICE CREAM" takes eight cells.
            string word = words[i].Replace(" ", "");
            // A position is (row·columns+column)·8+direction. For example, with 11 columns, 205
            // gives direction 5, then 205/8=25, so row 2 and column 3. Direction 5 steps −1,−1,
            // which runs up and to the left.
            int dir = positions[i] % 8, row = positions[i] / 8 / columns, column = positions[i] / 8 % columns;
            for (int h = 0; h < word.Length; h++)
                Assert.Equal(word[h], (char)board[row + rowStep[dir] * h][column + columnStep[dir] * h]);
        }
    }

    [Fact]
    public void PlacePutsEveryChosenWordAtItsRecordedPlaceAndFillsTheRestWithLetters()
    {
        var list = new List<object> { "ICE CREAM", "BANANA", "CHERRY", "LEMON", "MANGO", "PEACH", "GRAPE", "KIWI", "LIME", "PEAR", "PLUM", "FIG", "DATE" };
        WordPlaceModule.Initialize(list);
        int[][] board = new int[11][];
        for (int i = 0; i < board.Length; i++) board[i] = new int[11];

        WordPlaceModule.Place(board, 9);

        string[] words = WordPlaceModule.GetSelectedWords();
        Assert.Equal(9, words.Length);
        // The word count and the distinct count must both be 9, so no word is chosen twice.
        Assert.Equal(9, new HashSet<string>(words).Count);
        Assert.All(words, w => Assert.Contains(w, list));
        AssertPlaced(board, words, WordPlaceModule.GetWordPosition());
        // Every cell, filler included, must hold a capital letter.
        Assert.All(board, row => Assert.All(row, c => Assert.InRange(c, 'A', 'Z')));
    }

    [Fact]
    public void AWordAsLongAsTheBoardSideIsPlacedFromEdgeToEdge()
    {
        // On a 5×5 board, "ABCDE" fits only if it runs from one edge to the opposite edge.
        WordPlaceModule.Initialize(new List<object> { "ABCDE", "XY" });
        int[][] board = new int[5][];
        for (int i = 0; i < board.Length; i++) board[i] = new int[5];

        WordPlaceModule.Place(board, 2);

        string[] words = WordPlaceModule.GetSelectedWords();
        // The words are sorted before comparing because the order of the selection is not fixed.
        Assert.Equal(new[] { "ABCDE", "XY" }, words.OrderBy(w => w));
        AssertPlaced(board, words, WordPlaceModule.GetWordPosition());
    }
}
