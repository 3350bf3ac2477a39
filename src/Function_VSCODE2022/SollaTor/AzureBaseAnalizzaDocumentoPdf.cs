/*
 * Sends a local file to an Azure Document Intelligence model and returns every recognized text
 * line, page by page, each followed by a newline. The client is built once in the constructor and
 * reused by each call.
 */
using Azure.AI.FormRecognizer.DocumentAnalysis;
using Azure;
using System;
using System.IO;
using System.Text;

namespace SollaTor
{
	public class AzureBaseAnalizzaDocumentoPdf
	{
		private readonly DocumentAnalysisClient _client;

		public AzureBaseAnalizzaDocumentoPdf(string apiKey, string endpoint)
		{
			var credenziali = new AzureKeyCredential(apiKey);
			_client = new DocumentAnalysisClient(new Uri(endpoint), credenziali);
		}

		public StringBuilder fncAzureBaseAnalizzaDocumentoPdf(string modelId, string filePath)
		{
			using var stream = File.OpenRead(filePath);
			// The async call is blocked on synchronously. With WaitUntil.Completed it returns only
			// once the analysis has finished, so the next wait finds the operation already done.
			var operation = _client.AnalyzeDocumentAsync(WaitUntil.Completed, modelId, stream).GetAwaiter().GetResult();
			operation.WaitForCompletionAsync().GetAwaiter().GetResult();
			var result = operation.Value;

			StringBuilder sb = new StringBuilder();
			// Estrai il testo OCR
			foreach (var page in result.Pages)
			{
				foreach (var line in page.Lines)
				{
					sb.AppendLine(line.Content);
				}
			}
			return sb;
		}
	}
}
