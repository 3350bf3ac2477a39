/*
 * Analyzes a local file with a chosen Azure Document Intelligence model and writes each detected
 * table as a text block. A block holds a numbered label, a start marker named after the top-left
 * cell (or the label if that cell is absent), one "key = value" line per row from columns 1 and 3,
 * and a matching end marker.
 */
using Azure.AI.FormRecognizer.DocumentAnalysis;
using Azure;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SollaTor
{
	public class AzureTagAnalizzaDocumentoPdf
	{
		private readonly DocumentAnalysisClient _client;

		public AzureTagAnalizzaDocumentoPdf(string apiKey, string endpoint)
		{
			var credenziali = new AzureKeyCredential(apiKey);
			_client = new DocumentAnalysisClient(new Uri(endpoint), credenziali);
		}

		public StringBuilder fncAzureTagAnalizzaDocumentoPdf(string modelId, string filePath)
		{
			using var stream = File.OpenRead(filePath);
			var operation = _client.AnalyzeDocumentAsync(WaitUntil.Completed, modelId, stream).GetAwaiter().GetResult();
			operation.WaitForCompletionAsync().GetAwaiter().GetResult();
			var result = operation.Value;

			StringBuilder sb = new StringBuilder();

			// Estrai l'intestazione, il corpo e il fondo delle tabelle
			for (int tblIdx = 0; tblIdx < result.Tables.Count; tblIdx++)
			{
				sb.AppendLine($"Table {(tblIdx + 1)}");

				var intestazioneTabella = result.Tables[tblIdx].Cells.FirstOrDefault(c => c.RowIndex == 0 && c.ColumnIndex == 0);
				// A top-left cell that exists but is blank gives an empty name, not the fallback
				// label.
				string tabella = intestazioneTabella != null ? intestazioneTabella.Content.Trim() : $"Table {(tblIdx + 1)}";
				sb.AppendLine("INIZIO TABELLA: " + tabella);

				// Stampa le coppie chiave/valore delle colonne 1 e 3 di ogni riga
				for (int rowIndex = 0; rowIndex < result.Tables[tblIdx].RowCount; rowIndex++)
				{
					// Column indexes are zero-based, so these are the second and fourth columns.
					var keyCell = result.Tables[tblIdx].Cells.FirstOrDefault(c => c.RowIndex == rowIndex && c.ColumnIndex == 1);      // COLONNA 1
					var valueCell = result.Tables[tblIdx].Cells.FirstOrDefault(c => c.RowIndex == rowIndex && c.ColumnIndex == 3);    // COLONNA 3

					// A row lacking either cell is skipped. A row with "Totale" in column 1 and
					// "12" in column 3 prints "Totale = 12".
					if (keyCell != null && valueCell != null)
					{
						string key = keyCell.Content.Trim();
						string value = valueCell.Content.Trim();
						sb.AppendLine($"{key} = {value}");
					}
				}
				sb.AppendLine("FINE TABELLA: " + tabella);
			}
			return sb;
		}
	}
}
