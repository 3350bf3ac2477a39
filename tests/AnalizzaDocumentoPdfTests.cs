/*
 * Builds one-page PDFs with PdfPig and checks the text that the two analyzers return for them.
 * Both analyzers send to Endpoint, so a service must answer there while the tests run, and each
 * output is trimmed and split on newlines before comparison.
 */
using System;
using System.IO;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace SollaTor.Tests
{
	public class AnalizzaDocumentoPdfTests
	{
		const string Endpoint = "http://127.0.0.1:5055";

		// Righe di testo, poi tabelle con il bordo di ogni cella, che Tabula cerca
		static string CreaPdf(string[] righe, params string[][][] tabelle)
		{
			var builder = new PdfDocumentBuilder();
			var font = builder.AddStandard14Font(Standard14Font.Helvetica);
			var pagina = builder.AddPage(595, 842);
			// Text lines start at y 780 and step down 20 points; each table row then takes the
			// next 20-point band.
			double y = 800;
			foreach (var riga in righe)
				pagina.AddText(riga, 12, new PdfPoint(50, y -= 20), font);
			foreach (var tabella in tabelle)
			{
				foreach (var celle in tabella)
				{
					y -= 20;
					for (int c = 0; c < celle.Length; c++)
					{
						// Cells are 100 points wide from x 50, so column 2 starts at 250; an empty
						// cell gets only its border.
						pagina.DrawRectangle(new PdfPoint(50 + c * 100, y), 100, 20);
						if (celle[c] != "")
							pagina.AddText(celle[c], 10, new PdfPoint(55 + c * 100, y + 6), font);
					}
				}
				y -= 40;
			}
			var file = Path.GetTempFileName();
			File.WriteAllBytes(file, builder.Build());
			return file;
		}

		[Fact]
		public void TestoOcrDiOgniRigaInOrdine()
		{
			var file = CreaPdf(["Fattura numero 12", "Cliente Rossi Spa"]);
			var testo = new AzureBaseAnalizzaDocumentoPdf("chiave", Endpoint).fncAzureBaseAnalizzaDocumentoPdf("prebuilt-read", file);
			Assert.Equal(["Fattura numero 12", "Cliente Rossi Spa"], testo.ToString().TrimEnd().Split(Environment.NewLine));
		}

		[Fact]
		public void TabelleConTitoloECoppieDelleColonne1e3()
		{
			// Expects the first cell as title and pairs from columns 1 and 3, so two-column Totali
			// yields none.
			var file = CreaPdf([], [["Anagrafica", "Campo", "", "Valore"], ["1", "Nome", "", "Mario"]], [["Totali", "Imponibile"], ["", "100"]]);
			var testo = new AzureTagAnalizzaDocumentoPdf("chiave", Endpoint).fncAzureTagAnalizzaDocumentoPdf("prebuilt-layout", file);
			Assert.Equal(["Table 1", "INIZIO TABELLA: Anagrafica", "Campo = Valore", "Nome = Mario", "FINE TABELLA: Anagrafica", "Table 2", "INIZIO TABELLA: Totali", "FINE TABELLA: Totali"], testo.ToString().TrimEnd().Split(Environment.NewLine));
		}
	}
}
