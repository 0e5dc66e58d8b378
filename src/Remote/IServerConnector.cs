/*
 * Server access contract that lists, loads, saves and deletes transactions by metadata or id,
 * sends error reports, and exposes the text Encoding it uses.
 */
using DorveRix.ZaldaTor.Model;
using System.Collections.Generic;
using System.Text;

namespace DorveRix.ZaldaTor.Remote
{
    public interface IServerConnector
    {
        Encoding Encoding { get; }

        List<TransactionMetadata> GetTransactionList();

        TransactionMetadata LoadTransaction(string id);

        void SaveTransaction(TransactionMetadata transactionInfo);

        void TransmitErrorReport(string errorReport);

        void DeleteTransaction(string id);
    }
}
