// Stand-in del servizio Azure AI Document Intelligence, qui irraggiungibile: le due rotte che l'SDK chiama.
// Righe di ogni pagina con PdfPig, tabelle rigate con Tabula; solo PDF con livello di testo.
#:sdk Microsoft.NET.Sdk.Web
#:property PublishAot=false
#:package PdfPig@0.1.16
#:package Tabula@1.0.1
using Tabula;
using Tabula.Extractors;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.PageSegmenter;

// Analyzes the posted PDF at once, keeping page lines and ruled tables under a new id that the GET
// returns.
var risultati = new System.Collections.Concurrent.ConcurrentDictionary<string, object>();
var app = WebApplication.Create(args);

app.MapPost("/formrecognizer/documentModels/{modelId}:analyze", async (string modelId, HttpContext ctx) =>
{
	var pdf = new MemoryStream();
	await ctx.Request.Body.CopyToAsync(pdf);
	using var documento = PdfDocument.Open(pdf.ToArray());
	var pagine = documento.GetPages().Select(p => new { pageNumber = p.Number, lines = DocstrumBoundingBoxes.Instance.GetBlocks(p.GetWords()).SelectMany(b => b.TextLines).Select(l => new { content = l.Text }).ToList() }).ToList();
	var tabelle = Enumerable.Range(1, documento.NumberOfPages).SelectMany(n => new SpreadsheetExtractionAlgorithm().Extract(ObjectExtractor.Extract(documento, n)))
		.Select(t => new { rowCount = t.RowCount, columnCount = t.ColumnCount, cells = t.Rows.SelectMany((r, i) => r.Select((c, j) => new { rowIndex = i, columnIndex = j, content = c.GetText() })).ToList() }).ToList();
	var id = Guid.NewGuid().ToString();
	// Already succeeded, unlike Azure, which may first report running.
	risultati[id] = new { status = "succeeded", analyzeResult = new { pages = pagine, tables = tabelle } };
	ctx.Response.Headers["Operation-Location"] = $"/formrecognizer/documentModels/{modelId}/analyzeResults/{id}{ctx.Request.QueryString}";
	return Results.StatusCode(202);
});
app.MapGet("/formrecognizer/documentModels/{modelId}/analyzeResults/{id}", (string id) => Results.Json(risultati[id]));

app.Run();
