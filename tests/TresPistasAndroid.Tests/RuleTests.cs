/*
 * Tests the content and record rules directly: LoadWords turns semicolon lines into Preguntas
 * keyed by category, ObtenerPregunta serves each question once until ResetCategoria, and App keeps
 * only higher records.
 */
using System;
using System.Linq;
using TresPistas.Classes;
using Xunit;

namespace TresPistasAndroid.Tests
{
	/// <summary>
	/// The rules the jobs rest on: reading the content, serving questions, keeping records.
	/// </summary>
	public class RuleTests
	{
		[Fact]
		public void LoadWordsRefusesShortLinesAndStopsAtABlankOne()
		{
			// The second line has six fields, not eight, so loading throws naming that line.
			var error = Assert.Throws<Exception>(() => TresPistasCore.LoadWords("1;A;X;SI;NO;P1;P2;P3\n2;A;X;SI;NO;P1"));
			Assert.Equal("PALABRA: 2;A;X;SI;NO;P1", error.Message);

			// Lowercase fields come back uppercased, and the blank line ends loading before line
			// two.
			TresPistasCore.LoadWords("1;a;x;si;no;P1;P2;P3\n\n2;B;Y;SI;NO;P1;P2;P3");
			Assert.Equal(new[] { "A" }, TresPistasCore.Preguntas.Keys);
			Assert.Equal("X", TresPistasCore.Preguntas["A"].Single().Name);
		}

		[Fact]
		public void ObtenerPreguntaServesEachQuestionOnceUntilReset()
		{
			TresPistasCore.LoadWords("1;A;X;SI;NO;P1;P2;P3\n2;A;X;SI;NO;P1;P2;P3");
			var served = new[] { TresPistasCore.ObtenerPregunta("A", "X").Id, TresPistasCore.ObtenerPregunta("A", "X").Id };
			Assert.Equal(new[] { 1, 2 }, served.OrderBy(i => i));

			TresPistasCore.ResetCategoria("A", "X");
			Assert.NotNull(TresPistasCore.ObtenerPregunta("A", "X"));
			Assert.Null(TresPistasCore.ObtenerPregunta("B", "X"));
		}

		[Fact]
		public void OnlyAHigherScoreReplacesTheRecord()
		{
			// Start uses a fresh temporary data folder, so no records exist yet.
			Player.Start();
			Assert.Equal(0, App.GetRecord("CIENCIAANIMALES"));
			App.SaveRecord("CIENCIAANIMALES", 200);
			App.SaveRecord("CIENCIAANIMALES", 100);
			Assert.Equal(200, App.GetRecord("CIENCIAANIMALES"));

			// An unknown key reads -1, unlike the known one reading 0, until something is saved.
			Assert.Equal(-1, App.GetRecord("NUEVANUEVA"));
			App.SaveRecord("NUEVANUEVA", 0);
			Assert.Equal(0, App.GetRecord("NUEVANUEVA"));
			Assert.Equal(200, App.GetRecord("CIENCIAANIMALES"));
		}
	}
}
