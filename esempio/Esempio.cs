// dotnet run esempio/Esempio.cs -- <endpoint> <apiKey> <modelId> <file.pdf>
#:project ../src/Function_VSCODE2022/SollaTor/SollaTor.csproj
using SollaTor;

// Runs the base and then the tag analysis on one PDF from the command line and prints both texts.
Console.Write(new AzureBaseAnalizzaDocumentoPdf(args[1], args[0]).fncAzureBaseAnalizzaDocumentoPdf(args[2], args[3]));
Console.Write(new AzureTagAnalizzaDocumentoPdf(args[1], args[0]).fncAzureTagAnalizzaDocumentoPdf(args[2], args[3]));
