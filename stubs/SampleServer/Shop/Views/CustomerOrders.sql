CREATE VIEW [dbo].[CustomerOrders]
AS
SELECT c.[Name], o.[OrderId], o.[Quantity]
FROM [dbo].[Customers] c JOIN [dbo].[Orders] o ON o.[CustomerId] = c.[CustomerId]
GO
