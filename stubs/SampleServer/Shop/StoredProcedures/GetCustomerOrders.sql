CREATE PROCEDURE [dbo].[GetCustomerOrders] @CustomerId int
AS
SELECT [OrderId], [Quantity] FROM [dbo].[Orders] WHERE [CustomerId] = @CustomerId
GO
