/*
 * Checks Localizer.Init against the shipped translation file: each language code fills locale from
 * its own column, and each call raises LocalizationChanged exactly once.
 */
using UnityEngine;
using Xunit;

public class LocalizerTests
{
    [Fact]
    public void InitReadsEachLanguageColumnOfTheShippedFile()
    {
        // The two arrays line up by index: a language code and its expected text for the Moves
        // key.
        string[] languages = { "EN", "PT", "FR", "ES", "DE" };
        string[] moves = { "Moves", "Movimentos", "Coups", "Movimientos", "Züge" };
        for (int i = 0; i < languages.Length; i++)
        {
            Localizer.Init(languages[i]);
            Assert.Equal(moves[i], Localizer.locale["Moves"]);
        }
        Localizer.Init("EN");
        Assert.Equal("Pick a colour, then click an entry tile.", Localizer.locale["Tutor1"]);
    }

    [Fact]
    public void InitRaisesLocalizationChanged()
    {
        int raised = 0;
        System.Action count = () => raised++;
        Localizer.LocalizationChanged += count;
        Localizer.Init("DE");
        // The handler is removed before asserting, so later calls to Init leave this count alone.
        Localizer.LocalizationChanged -= count;
        Assert.Equal(1, raised);
    }
}
